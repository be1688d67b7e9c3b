/*
 * On every enable, activates only the entry of sortThese whose index equals the value returned by
 * u.Range and deactivates all the others.
 */
using UnityEngine;
using pelderen;

public class RandomOnEnable : MonoBehaviour
{
    public GameObject[] sortThese;

    void OnEnable()
    {
        int r = u.Range(0, sortThese.Length);
        for(int i = 0; i < sortThese.Length; i++)
        {
            sortThese[i].SetActive(i == r);
        }
    }

}
