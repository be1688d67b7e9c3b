/*
 * On enable, activates only the object at the current language index and deactivates the rest; if
 * the index matches none, the first object is shown instead.
 */
using UnityEngine;

public class LanguageObjEnabler : MonoBehaviour
{
    public GameObject[] languageObjects;

    private void OnEnable()
    {
        var ind = MadMulletCopTM.instance.GetLanguageIndex();
        bool foundOne = false;
        for (int i = 0; i < languageObjects.Length; i++)
        {
            var isthis = ind == i;
            languageObjects[i].SetActive(isthis);
            if (isthis)
            {
                foundOne = true;
            }
        }
        if (!foundOne && languageObjects.Length > 0)
        {
            languageObjects[0].SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
