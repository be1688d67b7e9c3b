using UnityEngine;

/// <summary>
/// Keeps a hidden clone of the actor so each later enable can rebuild it fresh at its first
/// position and rewire the cutscene scripts that target it.
/// </summary>
public class CS_ActorRecreator : MonoBehaviour
{
    public CharacterBasic charBasic;
    private GameObject charRef;
    public CS_AttackEnemy[] attackEnemyScripts;
    public CS_TurnEnemyHostile[] hostileEnemyScripts;

    bool firstTime = true;

    public bool disableController;

    public bool avoidInvencibilityBreakOnEnableController;

    void OnEnable()
    {
        // The template is copied before anything is destroyed, so it holds the actor as it was on
        // the first enable.
        if (!charRef)
        {
            charRef = Instantiate(charBasic.gameObject, charBasic.gameObject.transform.position,
                charBasic.gameObject.transform.rotation, charBasic.transform.parent);
            charRef.SetActive(false);
        }

        //if you died, ignore what you want, you gotta comeback.
        if ((charBasic != null) && !charBasic.IsAlive())
        {
            Destroy(charBasic.gameObject);
            charBasic = null;
        }

        // On every enable after the first, or whenever no actor is left, the live actor is thrown
        // away and replaced with a new copy of the template.
        if (!firstTime || charBasic == null)
        {
            if (charBasic != null)
            {
                Destroy(charBasic.gameObject);
            }

            charBasic = Instantiate(charRef.gameObject, charRef.gameObject.transform.position,
                charRef.gameObject.transform.rotation, charRef.transform.parent).GetComponent<CharacterBasic>();

            charRef.SetActive(false);

            charBasic.gameObject.SetActive(true);
        }

        if (charBasic)
        {

            charBasic.SetPosition(charRef.gameObject.transform.position, false);

            // While its controller is off the actor is made invincible; EnableController lifts
            // that unless the avoid flag is set.
            if(disableController)
            {
                charBasic.SetInvencibility(true);
            }

            EnemyController enemycons = charBasic.GetComponent<EnemyController>();

            if(enemycons && disableController)
            {
                enemycons.enabled = false;
                Debug.Log("DISABLE CONTROLLER!");
            }
        }

        // These loops read charBasic with no null check, so it must exist here; a dead actor is
        // always replaced above.
        foreach (CS_AttackEnemy a in attackEnemyScripts)
        {
            a.enemyToHit = charBasic.GetComponent<EnemyController>();
        }

        foreach (CS_TurnEnemyHostile a in hostileEnemyScripts)
        {
            a.enemy = charBasic.GetComponent<EnemyController>();
        }

        firstTime = false;
    }

    public void EnableController()
    {
        Debug.Log("ENABLE CONTROLLER!");

        if (charBasic)
        {
            if (!avoidInvencibilityBreakOnEnableController)
            {
                charBasic.SetInvencibility(false);
            }

            EnemyController enemycons = charBasic.GetComponent<EnemyController>();

            if (enemycons)
            {
                enemycons.enabled = true;
            }
        }
    }
}
