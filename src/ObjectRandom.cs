/*
 * On start, destroys every existing child, then instantiates the objectsToSort entry at the index
 * from u.Range as a child at this transform's position and rotation.
 */
using UnityEngine;

public class ObjectRandom : MonoBehaviour
{
    public GameObject[] objectsToSort;

    void Start()
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }

        int randomIndex = u.Range(0, objectsToSort.Length);
        Instantiate(objectsToSort[randomIndex], transform.position, transform.rotation, transform);
    }
}
