using UnityEngine;

/// <summary>
/// Each frame pushes the enemy toward walkToPos at walkSpeed and never stops on arrival; the other
/// fields are not used here.
/// </summary>
public class CS_EnemyCommand : MonoBehaviour
{
    public Transform walkToPos;

    public float walkSpeed = 2f;

    public bool lookAtDirection;

    public Transform dummyToLook;

    public bool useSmoothLook;

    public float minDesirableDis = 3f;

    public EnemyController enemy;

    // Use this for initialization
    void OnEnable()
    {

    }

    // Update is called once per frame
    void Update()
    {
        enemy.ForceWalk((walkToPos.position - enemy.transform.position).normalized * walkSpeed);
    }
}
