/*
 * Restores this object's children to their starting state on demand. Awake keeps an inactive
 * template copy of each original child. DoYourThing destroys the current instances and spawns
 * fresh active copies of the templates, and it runs on every enable when refreshOnEnable is set.
 */
using System.Collections.Generic;
using UnityEngine;
using pelderen;

public class Restartables : MonoBehaviour
{
    GameObject[] saved;
    public bool refreshOnEnable;
    List<GameObject> currents = new List<GameObject>();

    private void Awake()
    {
        // The size is taken before any copies are made. The copies are added under the same parent
        // after the originals, so GetChild(i) still returns an original inside this loop.
        saved = new GameObject[transform.childCount];
        for (int i = 0; i < saved.Length; i++)
        {
            GameObject gg = Instantiate(transform.GetChild(i).gameObject, transform.GetChild(i).position, transform.GetChild(i).rotation, transform.GetChild(i).parent);
            saved[i] = gg;
            gg.SetActive(false);
            currents.Add(transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// OnEnable runs after Awake, so the templates already exist when refreshOnEnable triggers a
    /// reset.
    /// </summary>
    private void OnEnable()
    {
        if(refreshOnEnable)
            DoYourThing();
    }

    public void DoYourThing()
    {
        for (int i = 0; i < currents.Count; i++)
        {
            if (currents[i] != null)
            {
                // Destroy is deferred to the end of the frame, so the old and new instances exist
                // side by side until then.
                Destroy(currents[i]);
            }
        }
        currents.Clear();

        for (int i = 0; i < saved.Length; i++)
        {
            GameObject gg = Instantiate(saved[i], saved[i].transform.position, saved[i].transform.rotation, saved[i].transform.parent);
            currents.Add(gg);
            gg.SetActive(true);
        }
    }

    
}
