using UnityEngine;

public class CrosshairManager : MonoBehaviour
{
    public Sprite[] crosshairSprites;


    public static CrosshairManager instance;
    private void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
    }


    internal static int GetCurrentChoiceIndex()
    {
        return pan.PlayerPrefs.GetInt("CrosshairType", 0);
    }

    internal static void SetChoiceIndex(int currentChoice)
    {
        pan.PlayerPrefs.SetInt("CrosshairType", (currentChoice));

        if (PlayerCameraControl.instance)
        {
            if (currentChoice == 0)
            {
                PlayerCameraControl.instance.ChangeForceCrosshair(false);
            }
            else
            {
                PlayerCameraControl.instance.ChangeForceCrosshair(true);
            }
        }

        if (MadMulletCopTM.instance)
        {
            MadMulletCopTM.instance.FlagPrefsChange();
        }
    }

    public static void InitPlayerCrosshair()
    {
        SetChoiceIndex(pan.PlayerPrefs.GetInt("CrosshairType", 0));
    }

    internal static int GetMaxPossibleChoices()
    {
        return instance.crosshairSprites.Length+1;
    }

    internal static Sprite GetCrosshairIcon(int v)
    {
        return instance.crosshairSprites[v];
    }

    internal static Sprite GetCurrentCrosshairIcon()
    {
        int pan = CrosshairManager.GetCurrentChoiceIndex() - 1;

        if (pan < 0)
            pan = 0;

        return instance.crosshairSprites[pan];
    }
}
