/*
 * Options control for sprite quality. The buttons step AtlasHelper's quality index up or down,
 * clamped to the available levels, and the slider and label mirror the current index. The ultra
 * level counts only when AtlasHelper.UsesUltraRes is true. The disableOnGame controls are
 * interactable, and the group fully opaque, only on the title screen. A change that AtlasHelper
 * accepts sets a flag that shows the restart warning, and each step saves through pan.PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextureQualityMenuHandler : OptBtBase {

    public Text text;
    public Slider slider;
    public Selectable[] disableOnGame;
    public CanvasGroup canvasgroup;
    public GameObject restartWarning;

    bool gameNeedsToRestart = false;

    void OnEnable () {
        RefreshResolutions();

        bool notingame = MadMulletCopTM.instance.IsOnTitleScreen();

        foreach (Selectable s in disableOnGame) {
            s.interactable = notingame;
        }

        if (notingame) {
            canvasgroup.alpha = 1f;
        } else {
            canvasgroup.alpha = 0.5f;
        }

        RefreshRestartWarning();
    }

    private void RefreshRestartWarning() {
        restartWarning.SetActive(gameNeedsToRestart);
    }

    public void ClickedNextBt (bool next) {
        if (next) {
            changeResByIndex(1);
        } else {
            changeResByIndex(-1);
        }
    }

    

    void changeResByIndex (int addval) {
        // Example: if the enum had four names and ultra were off, maxlen would be 3, so stepping
        // up from index 2 stays at 2.
        int maxlen = System.Enum.GetNames(typeof(AtlasHelper.SpriteResType)).Length;
        if (!AtlasHelper.UsesUltraRes()) {
            maxlen--;
        }
        int cur = AtlasHelper.instance.GetCurrentQualityIndex();
        cur += addval;
        if (cur < 0) {
            cur = 0;
        }
        if (cur >= maxlen) {
            cur = maxlen - 1;
        }
        AtlasHelper.SpriteResType res = (AtlasHelper.SpriteResType)(Mathf.RoundToInt((float)cur));
        bool changed = AtlasHelper.instance.ChangeQuality(res);
        if (changed) {
            gameNeedsToRestart = true;
        }
        RefreshResolutions();
        pan.PlayerPrefs.SaveData();
    }


    void RefreshResolutions() {
        var b = System.Enum.GetNames(typeof(AtlasHelper.SpriteResType));
        float len = 0 + b.Length;
        if (!AtlasHelper.UsesUltraRes()) {
            len--;
        }
        float cur = (float)(AtlasHelper.instance.GetCurrentQualityIndex());
        // The slider value is index over levels minus one: index 1 of 3 levels gives 0.5.
        float v = cur / (len - 1f);
        slider.value = v;
        StringMap.instance.FixMyFont(text);
        // Labels exist for indices 0 to 2; any other index keeps the previous label.
        if (cur == 0) {
            text.text = StringMap.getText("OPTIONS_SPRITEQUALITY_LOW");
        } else if (cur == 1) {
            text.text = StringMap.getText("OPTIONS_SPRITEQUALITY_MED");
        } else if (cur == 2) {
            text.text = StringMap.getText("OPTIONS_SPRITEQUALITY_HIGH");
        }
        RefreshRestartWarning();
    }
}
