/*
 * Carries the main player along a wall between two of its nodes. While the player is inside the
 * trigger and allowed to wall run, TestPlayer switches to wall run mode and stores a node pair:
 * the nearest node and the next nearest, ordered so that the run heads toward the one the camera
 * faces more. UpdatePlayerWallrun then moves the player along that pair on each call. It returns
 * false once the far node is passed.
 */
using UnityEngine;

public class WallRunThing : MonoBehaviour
{
    public Transform[] nodes;
    int direction;
    float ratio;
    void Start()
    {
        if (nodes.Length < 2)
        {
            Debug.LogError("Essa wallrun aqui nao tem nós suficientes: " + base.name);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        TestPlayer(other);
    }
    private void OnTriggerStay(Collider other)
    {
        TestPlayer(other);
    }

    void TestPlayer(Collider other)
    {
        if (MainPlayer.IsMainPlayer(other))
        {
            if (MainPlayer.instance.HasConditioToEnterWallRun(this))
            {
                MainPlayer.instance.EnterWallRunMode(this);
                //find closest node
                node1 = -1;
                node2 = -1;
                float des = 666f;
                float des2 = 666f;
                for (int i = 0; i < nodes.Length; i++)
                {
                    float d = Vector3.Distance(other.transform.position, nodes[i].position);
                    if (d < des)
                    {
                        des = d;
                        node1 = i;
                    }
                }
                // The second pass skips node1, so node2 ends up as the second nearest node.
                for (int i = 0; i < nodes.Length; i++)
                {
                    if(i != node1)
                    { 
                        float d = Vector3.Distance(other.transform.position, nodes[i].position);
                        if (d < des2)
                        {
                            des2 = d;
                            node2 = i;
                        }
                    }
                }

                float result = Vector3.Dot(PlayerCameraControl.instance.transform.forward, (nodes[node1].position - other.transform.position).normalized);
                float result2 = Vector3.Dot(PlayerCameraControl.instance.transform.forward, (nodes[node2].position - other.transform.position).normalized);

                // Swaps the pair so that node2 is the node the camera points more toward. Example:
                // if the camera forward has a dot of 0.9 with the way to node1 and -0.8 with the
                // way to node2, the two swap and the run heads toward the old node1.
                if (result > result2)
                {
                    int passo = node2;
                    node2 = node1;
                    node1 = passo;
                }
                //percentage on current line
                float entireD = Vector3.Distance(other.transform.position, nodes[node1].position);
                entireD += Vector3.Distance(other.transform.position, nodes[node2].position);
                // Example: a player 2 units from node1 and 6 from node2 gives a ratio of 2 / 8 =
                // 0.25.
                ratio = Vector3.Distance(other.transform.position, nodes[node1].position)/entireD;
            }
        }
    }

    void Update()
    {
        
    }
    int currentNode = -1;
    int node1= -1;
    int node2 = -1;

    /// <summary>
    /// The step is walk speed times frame time, for example 5 × 0.02 = 0.1 units. It is applied in
    /// the node1 to node2 direction, starting from the player's own position.
    /// </summary>
    internal bool UpdatePlayerWallrun(PlayerControl playerC)
    {
        float speed = playerC.GetWalkSpeed();
        float adv = Time.deltaTime * speed;

        Vector3 diferenceVec = nodes[node2].position - nodes[node1].position ;

        Vector3 posToSet = playerC.transform.position;
        posToSet += diferenceVec.normalized * adv;

        playerC.SetPositionAt(posToSet);

        ratio = Vector3.Distance(nodes[node1].position, posToSet) / (Vector3.Distance(nodes[node1].position, nodes[node2].position));


        // ratio is the straight distance from node1 over the segment length. It passes 1 once the
        // player is farther from node1 than node2 is, which ends the run.
        if(ratio>1)
        {
            return false;
        }
        return true;
    }
}
