/*
 * Each time it is enabled, activates only the entry of objects at the index from u.Range and
 * deactivates all the others, skipping null entries.
 */
using UnityEngine;

public class ObjectRandomActive : MonoBehaviour
{
    public GameObject[] objects;

    void OnEnable()
    {
        int randomIndex = u.Range(0, objects.Length);
        for (int i = 0; i < objects.Length; i++)
        {
            if (objects[i] != null)
            {
                objects[i].SetActive(i == randomIndex);
            }
        }
    }
}
