/*
 * Keeps d2 active exactly when d1 is inactive in the hierarchy, applying a change only after the
 * mismatch has lasted over 0.2 seconds.
 */
using UnityEngine;

public class QuickDiff : MonoBehaviour
{
    public GameObject d1;

    public GameObject d2;

    private float dlerdo;

    private void Update()
    {
        if (d2.activeSelf != !d1.activeInHierarchy)
        {
            dlerdo += Time.deltaTime;
            if (dlerdo > 0.2f)
            {
                d2.SetActive(!d1.activeInHierarchy);
            }
        }
        else
        {
            dlerdo = 0f;
        }
    }
}
