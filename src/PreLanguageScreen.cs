/*
 * Shows the current language name on a cloned label that slides in from one side. It waits in
 * state -1 until MadMulletCopTM leaves boot, then in state 1 eases the label toward its resting
 * position each frame. Next and Prev change the stored language index and rebuild the label,
 * restarting the objects in resetOnRefresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreLanguageScreen : MonoBehaviour
{
    public GameObject langRef;

    public GameObject[] resetOnRefresh;

    private RectTransform currentLangDisplayed;

    private Vector2 targetPos;

    private int state = -1;

    private void Awake()
    {
        // The template stays hidden; only its clones are shown.
        langRef.SetActive(value: false);
    }

    private void Update()
    {
        switch (state)
        {
            case -1:
                if (!MadMulletCopTM.instance.IsOnBoot())
                {
                    ShowLanguageScreen();
                }

                break;
            case 1:
                if ((bool)currentLangDisplayed)
                {
                    // Uses unscaled time so the slide runs even with timeScale 0; at 60 fps each
                    // frame closes about 5% of the remaining gap.
                    Vector2 anchoredPosition = Vector2.Lerp(currentLangDisplayed.anchoredPosition, targetPos, Time.unscaledDeltaTime * 3f);
                    currentLangDisplayed.anchoredPosition = anchoredPosition;
                }

                break;
        }
    }

    private void ShowLanguageScreen()
    {
        state = 1;
        ShowCurrLang(fromRight: true);
    }

    private void ShowCurrLang(bool fromRight)
    {
        GameObject obj = Object.Instantiate(langRef, langRef.transform.position, langRef.transform.rotation, langRef.transform.parent);
        if ((bool)currentLangDisplayed)
        {
            Object.Destroy(currentLangDisplayed.gameObject);
        }

        currentLangDisplayed = obj.transform as RectTransform;
        // Remembers the clone's resting position, then shifts it by its scaled width, to the right
        // when fromRight is true.
        targetPos = currentLangDisplayed.anchoredPosition;
        float side = ((!fromRight) ? (-1f) : 1f);
        Vector2 anchoredPosition = currentLangDisplayed.anchoredPosition;
        anchoredPosition.x += currentLangDisplayed.sizeDelta.x * side * currentLangDisplayed.transform.localScale.x;
        currentLangDisplayed.anchoredPosition = anchoredPosition;
        Text componentInChildren = currentLangDisplayed.GetComponentInChildren<Text>(true);
        // Only English gets its own text; every other language shows the Portuguese label.
        if (StringMap.GetLanguage() == Language.English)
        {
            componentInChildren.text = "ENGLISH";
        }
        else
        {
            componentInChildren.text = "PORTUGUÊS";
        }

        currentLangDisplayed.gameObject.SetActive(value: true);
        foreach (GameObject gameObject in resetOnRefresh)
        {
            // Toggling off and on reruns these objects' OnDisable and OnEnable.
            gameObject.SetActive(value: false);
            gameObject.SetActive(value: true);
        }
    }

    public void Next()
    {
        ClickNext(next: true);
    }

    public void Prev()
    {
        ClickNext(next: false);
    }

    public void ClickNext(bool next)
    {
        int languageIndex = MadMulletCopTM.instance.GetLanguageIndex();
        // The index cycles 0, 1, 0 and is stored as index / 11, e.g. 1 becomes about 0.09; next
        // only picks the slide side.
        languageIndex++;
        if (languageIndex > 1)
        {
            languageIndex = 0;
        }

        MadMulletCopTM.instance.SetOptionProperty(MadMulletCopTM.PropertyType.languageText, languageIndex / 11f);
        ShowCurrLang(next);
    }
}
