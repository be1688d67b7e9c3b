/*
 * Static helpers for random values, ground-plane geometry, deep copies and delayed spawning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace pan
{
public class u : MonoBehaviour
{
    public static int Random(int min, int max)
    {
        // Unity's integer Range excludes max, so Random(0, 3) returns 0, 1 or 2.
        return UnityEngine.Random.Range(min, max);
    }

    public static float Random(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    public static bool HeadOrTails()
    {
        // The float Range includes both ends, and only values above 0.5 give true.
        return (Random(0f, 1f) > 0.5f);
    }

    internal static bool Vector3IsInsideRect(Vector3 p, Rect r)
    {
        // Treats r.x and r.y as the centre on the XZ plane, with width and height acting as
        // half-extents. For r = (0, 0, 2, 2), x and z must both lie strictly between -2 and 2.
        if (p.x > r.x - r.width && p.x < r.x + r.width && p.z > r.y - r.size.y && p.z < r.y + r.size.y)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns a vector corrected to camera axis. Pass a unit vector.
    /// </summary>
    /// <param name="moveVector"></param>
    /// <param name="camera"></param>
    public static Vector3 GetCameraCorrectedAxis(Vector3 moveVector, Camera camera)
    {
        Vector3 horizontalForward = camera.transform.forward;
        horizontalForward.y = 0;
        horizontalForward.Normalize();
        // Forward rotated 90 degrees about Y: facing +Z gives right +X, and facing +X gives right
        // -Z. If the camera looks straight down, forward flattens to zero and so does the result.
        Vector3 horizontalRight = new Vector3(horizontalForward.z, 0, -horizontalForward.x);
        moveVector = horizontalForward * moveVector.z + horizontalRight * moveVector.x;

        // The result is returned as is, so callers get the camera-aligned direction.
        return moveVector;
    }

    public static object DeepClone(object obj)
    {
        using (var ms = new MemoryStream())
        {
            var formatter = new BinaryFormatter();
            // Every object in the graph must be marked Serializable, or Serialize throws.
            formatter.Serialize(ms, obj);
            ms.Position = 0;

            return (formatter.Deserialize(ms));
        }
    }

    internal static float Distance(Vector3 globalPosition1, Vector3 globalPosition2)
    {
        return Vector3.Distance(globalPosition1, globalPosition2);
    }

    public static IEnumerator InstantiateWithDelay(GameObject obj, Vector3 position, Quaternion rotation, float delay)
    {
        // Must be run through StartCoroutine. WaitForSeconds counts scaled time, so the spawn is
        // held back while Time.timeScale is 0.
        var wait = new WaitForSeconds(delay);
        yield return wait;
        Instantiate(obj, position, rotation);
    }
}
}
