/*
 * Drops soda pickups on a death. Without actorRef it drops one at once when its own CharacterZero
 * dies; with actorRef it drops a stream for 2 seconds after that actor dies. Update also runs a
 * one-time chance check that can destroy meeee.
 */
using UnityEngine;
using pelderen;

public class SodaDropOnDeath : MonoBehaviour
{
    public GameObject sodaToDrop;
    public GameObject sodaBerserkToDrop;
    public Transform spawnPosRef;

    public CharacterZero actorRef;
    private float sodaTimer;
    float pemb;
    bool isBoomerAkimbo;
    bool droppedOne;
    public GameObject meeee;
    bool checkNeeded = true;
    void Start()
    {
        if (actorRef == null)
        {
            GetComponent<CharacterZero>().wasKilled += DropSoda;
        }
        else
        {
            actorRef.wasKilled += StartDroppingSoda;
        }
    }

    void CheckViability()
    {
        if (checkNeeded)
        {
            if (NotOnHardmode.IsAvailableToDifficultDecisions())
            {
                checkNeeded = false;
                // Rolled once: the first frame the availability test passes, checkNeeded is
                // cleared. With no soda machines, meeee is removed half the time.
                float rand = Utils.Random(0, 1f);
                if (MadMulletCopTM.NoSodaMachines() && meeee && rand<0.5f)
                {
                    Debug.Log("Remove " + name + " because it's not allowed on current diifucult setting. Chance: "+rand);
                    Destroy(meeee);
                    return;
                }
                else
                {
                    Debug.Log("DONT Remove " + name + " because it's not allowed on current diifucult setting. Chance: " + rand);
                }
            }
        }
    }

    void Update()
    {
        CheckViability();
        if (sodaTimer > 0)
        {
            sodaTimer -= Time.deltaTime;

            pemb -= Time.deltaTime;
            // pemb starts at 0, so the first frame after the death drops a soda at once, then one
            // every 0.2 seconds, roughly ten over the timer.
            if (pemb < 0f)
            {
                pemb += 0.2f;
                DropSoda();
            }
            if (sodaTimer <= 0)
            {
                // Disabling stops Update, ending the timed drops.
                enabled=false;
            }
        }
    }

    void StartDroppingSoda()
    {
        sodaTimer = 2f;
    }

    void DropSoda()
    {
        Vector3 pos = transform.position;
        if (spawnPosRef)
        {
            pos = spawnPosRef.position;
        }
        GameObject go = Instantiate(sodaToDrop);
        go.transform.position = pos;
        if (MainPlayer.instance)
        {
            go.transform.parent = MainPlayer.instance.transform.parent;
        }
        else
        {
            go.transform.parent = transform.parent;
        }
        // Only this component's first soda is kept; later ones expire after 2 seconds.
        if (!droppedOne)
        {
            droppedOne = true;
        }
        else
        {
            Destroy(go, 2);
        }

    }
}
