/*
 * Keeps a car part frozen until its hits run out, then ejects it as a loose physics body blown
 * away from a set center and removed after 3 seconds.
 */
using UnityEngine;

public class DestroyableCarParts : MonoBehaviour
{
    public int hp;
    int currHP;

    [Header("Explosion Configs")]
    [SerializeField]
    private float explosionForce;
    [SerializeField]
    private Transform centerOfExplosion;
    [SerializeField]
    private float explosionRadius;
    [SerializeField]
    private float upwardsModifier;

    [Header("Holders")]
    public Transform trashHolder1;
    public Transform trashHolder2;

    // Start is called before the first frame update
    void Start()
    {
        currHP = hp;

        // The part stays kinematic until ejected, so it follows the car instead of simulating.
        this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Q))
        {
            EjectThisPart();
        }
    }

    /// <summary>
    /// The part ejects on the call after currHP reaches zero, so hp 3 takes four calls: three lower
    /// it to 0 and the fourth ejects.
    /// </summary>
    public void LoseHp()
    {
        if (currHP > 0)
        {
            currHP -= 1;
        }
        else
        {
            EjectThisPart();
        }       
    }

    public void EjectThisPart()
    {
        this.gameObject.transform.SetParent(trashHolder1);

        this.gameObject.GetComponent<Rigidbody>().isKinematic = false;

        this.gameObject.GetComponent<Rigidbody>().AddExplosionForce(explosionForce, centerOfExplosion.position, explosionRadius, upwardsModifier, ForceMode.Impulse);

        Destroy(this.gameObject, 3.0f);
    }


    /// <summary>
    /// Contact with an object on layer 9 moves the part under trashHolder2.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == 9)
        {
            this.gameObject.transform.SetParent(trashHolder2);
        }
    }
}
