/*
 * Logs a message, then calls StreamerScreen.instance.SetHeartBeating with false.
 */
using UnityEngine;

public class HeartbeatHelper : MonoBehaviour
{
    public void MakeHeartbeat()
    {
        Debug.Log("call helper");
        StreamerScreen.instance.SetHeartBeating( false);
    }
}
