/*
 * Registers itself as the player's checkpoint when enabled, records which cutscene part to return
 * to, then turns off. CommitCheckpoint later either moves the cutscene back to that part, or in
 * justResetIt mode invokes justResetMeasures and resets the cutscene's start index and
 * restartables instead. With terminateCheckpoint set, enabling only clears the player's
 * checkpoint.
 */
using UnityEngine;
using UnityEngine.Events;

public class CS_Checkpoint : CS_Base
{
    public IngameCutscene cutsceneToReturn;

    public int cutscenePartToReturn = -1;

    public bool terminateCheckpoint;

    public bool justResetIt;

    public UnityEvent justResetMeasures;

    // Use this for initialization
    void OnEnable()
    {
        Debug.Log("Do checkpoint??");

        if (terminateCheckpoint)
        {
            MainPlayer.instance.SetCheckpoint(null);
            gameObject.SetActive(false);
            return;
        }

        MainPlayer.instance.SetCheckpoint(this);

        // A negative part means none was set, so the cutscene's index at the moment of enabling is
        // captured. Once the stored value is non-negative, later enables keep it.
        if ((cutscenePartToReturn < 0) && (cutsceneToReturn != null))
        {
            cutscenePartToReturn = cutsceneToReturn.GetCurrentCutsceneIndex();
        }

        gameObject.SetActive(false);
    }

    internal void CommitCheckpoint()
    {
        if (justResetIt)
        {
            justResetMeasures.Invoke();

            if (cutsceneToReturn != null)
            {
                cutsceneToReturn.JustSetStartIndex(cutscenePartToReturn);
                cutsceneToReturn.CommitRestartables();
            }
        }
        else
        {
            if (cutsceneToReturn != null)
            {
                cutsceneToReturn.SetCutscenePosition(cutscenePartToReturn);
            }
        }
    }

    private void OnDrawGizmos()
    {
        // Editor gizmo: three stacked spheres of radius 0.75 with an arrow 2.125 units along
        // forward that shows the facing.
        Gizmos.color = Color.magenta;

        float dis = 0.75f;
        float distoMain = 2.125f;

        Gizmos.DrawWireSphere(transform.position - Vector3.up * 0.5f, dis);
        Gizmos.DrawWireSphere(transform.position + Vector3.up * 0.5f, dis);
        Gizmos.DrawWireSphere(transform.position, dis);
        //forward
        Gizmos.DrawLine(transform.position, transform.position + transform.forward * distoMain);
        Gizmos.DrawLine(transform.position + transform.right * dis, transform.position + transform.forward * distoMain);
        Gizmos.DrawLine(transform.position - transform.right * dis, transform.position + transform.forward * distoMain);

    }
}
