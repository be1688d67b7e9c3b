/*
 * Maps a clicked button to its index in buttons and stores that language choice, for boot when no
 * MadMulletCopTM exists yet, otherwise as a property; a button not in the array does nothing.
 */
using UnityEngine;
using UnityEngine.Events;

public class PreLangScreen : MonoBehaviour
{
    public GameObject[] buttons;

    public UnityEvent onLanguageSelect;

    public void ClickedButton(GameObject butt)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i] == butt)
            {
                ClickedIndex(i);
                break;
            }
        }
    }

    private void ClickedIndex(int i)
    {
        if (!MadMulletCopTM.instance)
        {
            MadMulletCopTM.SetLanguageToLoadOnBoot(i);
        }
        else
        {
            // Stored as i / 11; e.g. the third button (i = 2) gives about 0.18.
            MadMulletCopTM.instance.SetPropertyFloat(MadMulletCopTM.PropertyType.languageText, i / 11f);
        }

        onLanguageSelect.Invoke();
    }
}
