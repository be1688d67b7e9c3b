/*
 * On each enable, colors four groups of images to show which unlocks are reached. In the main
 * game, all groups stay colorNothing until the game is cleared or shoe 1 is unlocked. After that,
 * groups 0-3 reflect shoes 1, 2 and 3 and a mode flag. Otherwise the endless condition gates the
 * groups, which then reflect shoes 5, 7, 8 and 9. Indexing assumes bss has at least four entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class BigStartButtonShow : MonoBehaviour
{
    public Color colorNothing = Color.white, colorCleared = Color.yellow;

    public BSBSDT [] bss;
    public bool isMainGame = true;
    void OnEnable()
    {
        // The braceless outer if guards the whole inner block, so this early return only applies
        // in the main game.
        if(isMainGame)
        if(!MadMulletCopTM.PlayerClearedGame() && !GameDataHelper.ShoeIsUnlocked(1))
        {
            foreach (var item in bss)
            {
                item.SetColor(colorNothing);
            }
            return;
        }

        if(!isMainGame)
        if(!GameDataHelper.ShowEndlessSneakersCondition())
        {
            foreach (var item in bss)
            {
                item.SetColor(colorNothing);
            }
            return;
        }

        if(isMainGame)
        {
            PaintBss(0, GameDataHelper.ShoeIsUnlocked(1)); PaintBss(1, GameDataHelper.ShoeIsUnlocked(2));
            PaintBss(2, GameDataHelper.ShoeIsUnlocked(3)); PaintBss(3, MadMulletCopTM.IsOhMyGochiEnabled());
        }
        else
        {
            PaintBss(0, GameDataHelper.ShoeIsUnlocked(5)); PaintBss(1, GameDataHelper.ShoeIsUnlocked(7));
            PaintBss(2, GameDataHelper.ShoeIsUnlocked(8)); PaintBss(3, GameDataHelper.ShoeIsUnlocked(9));
        }
    }

    void PaintBss (int v1, bool v2)
    {
        bss[v1].SetColor(v2? colorCleared : colorNothing);
    }
}

/// <summary>
/// A group of UI Images that always share one color. Null entries are skipped.
/// </summary>
[System.Serializable]
public class BSBSDT
{
    public Image [] imgs;

    internal void SetColor(Color c)
    {
        foreach (var item in imgs)
        {
            if(item) item.color = c;
        }
    }
}
