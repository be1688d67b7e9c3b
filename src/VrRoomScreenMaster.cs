/*
 * After a random delay, picks one TV pair from a pool and switches it to its egg screen for six
 * seconds, then sets a new random delay. The pool holds pairs with both objects assigned and
 * refills once empty, so each such TV shows its egg once per round. Update also counts down every
 * valid pair's egg timer.
 */
using System.Collections.Generic;
using UnityEngine;

public class VrRoomScreenMaster : MonoBehaviour
{
    public VrTvsData[] tvsData;
    List<VrTvsData> sortThose = new List<VrTvsData>();

    private void Start()
    {
        Fill();
        timer = pelderen.Utils.Random(1, 5);
    }
    void Fill()
    {
        // Only pairs with both the standard and the egg object assigned enter the pool.
        sortThose.Clear();
        foreach (var item in tvsData)
        {
            if (item != null)
            {
                if (item.standard && item.eegg)
                {
                    sortThose.Add(item);
                }
            }
        }
    }

    float timer = 0;
    private void Update()
    {
        timer -= Time.deltaTime;
        if (timer < 0)
        {
            int index = pelderen.Utils.Random(0, sortThose.Count);
            sortThose[index].ShowEgg();
            // Removing the picked pair keeps it from being picked again until the refill.
            sortThose.RemoveAt(index);
            if (sortThose.Count <= 0 )
            {
                Fill();
            }
            timer = pelderen.Utils.Random(1,4);
        }
        // VrTvsData is a plain serializable class with no Unity callbacks, so its timer is
        // advanced from here.
        foreach (var item in tvsData)
        {
            if (item != null)
            {
                if (item.standard && item.eegg)
                {
                    item.Update();
                }
            }
        }
    }
}
/// <summary>
/// One TV's pair of screens: ShowEgg switches to the egg object, and eggTime counts six seconds
/// back to the standard one.
/// </summary>
[System.Serializable]
public class VrTvsData
{
    public GameObject standard;
    public GameObject eegg;
    float eggTime;
    public void Init()
    {
        ShowScreen(true);
    }
    public void ShowEgg()
    {
        ShowScreen(false);
        eggTime = 6;


    }
    public void Update()
    {
        // ShowEgg sets eggTime to 6. Once it drops to 0 or below, the standard screen comes back
        // once, and later frames skip it because eggTime is no longer positive.
        if (eggTime > 0)
        {
            eggTime -= Time.deltaTime;
            if (eggTime <= 0f)
            {
                ShowScreen(true);
            }
        }
    }

    void ShowScreen(bool showStd)
    {
        standard.SetActive(showStd);
        eegg.SetActive(!showStd);
    }

}
