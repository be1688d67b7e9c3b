/*
 * Shows either the Portuguese or the English object set, based on the language index read at
 * start. Index 1 turns on PtObj and hides EngObj, and any other index does the reverse.
 */
using UnityEngine;

/// <summary>
/// Font and text
/// </summary>
public class UnboxText : MonoBehaviour
{

    public GameObject[] EngObj;
    public GameObject[] PtObj;
    int currLanguage;
    
    private void Start()
    {
        currLanguage = MadMulletCopTM.instance.GetLanguageIndex();
        if (currLanguage == 1)
        {
            // Both arrays are walked by PtObj's length, so EngObj needs at least as many entries.
            // Empty slots are skipped by the null checks.
            for (int i = 0; i < PtObj.Length; i++)
            {
                if (PtObj[i])
                {
                    PtObj[i].SetActive(true);
                }
                if (EngObj[i])
                {
                    EngObj[i].SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < PtObj.Length; i++)
            {
                if (PtObj[i])
                {
                    PtObj[i].SetActive(false);
                }
                if (EngObj[i])
                {
                    EngObj[i].SetActive(true);
                }
            }
        }
    }

}
