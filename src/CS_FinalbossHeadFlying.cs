/*
 * Flies the boss head in an arc from where it starts to one unit below the player camera over 5
 * seconds, then hides both the head and this object.
 */
using UnityEngine;

public class CS_FinalbossHeadFlying : MonoBehaviour
{
    public Transform bossHead;
    private Vector3 stPos;
    private Vector3 enPos;

    private float jump_r;
    // Use this for initialization
    void Start()
    {
        stPos = bossHead.transform.position;
        enPos = PlayerCameraControl.instance.transform.position - PlayerCameraControl.instance.transform.up;
    }

    // Update is called once per frame
    void Update()
    {
        // At 0.2 per second, jump_r reaches 1 in 5 seconds.
        jump_r += Time.deltaTime * 0.2f;
        jump_r = Mathf.Clamp01(jump_r);
        Vector3 pt = bossHead.transform.position;

        pt = Vector3.Lerp(stPos, enPos, jump_r);
        float ft = pt.y;
        // The sine term adds height that peaks 5 units up at the midpoint and is zero at both
        // ends.
        ft += Mathf.Sin(jump_r * Mathf.PI) * 5f;
        pt.y = ft;

        bossHead.transform.position = pt;

        if (jump_r >= 1f)
        {
            gameObject.SetActive(false);
            bossHead.gameObject.SetActive(false);
        }
    }
}
