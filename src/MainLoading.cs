/*
 * Drives the loading screen, which Init captures the bar width for and then hides. Each time the
 * screen is enabled, and again every 5 seconds while shown, a random hint card appears. When hints
 * are off, no card appears. A progress bar and percentage label follow the ratio passed to
 * ShowLoadbar.
 */
using pelderen;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MainLoading : MonoBehaviour
{

    public static MainLoading instance;
    public Image loadbar;

    public GameObject[] cardsToSort;
    public TextMeshProUGUI loadText;

    private float timeToNext;
    private float loadbarMaxWid;
    public bool isStreamerScreen = true;
    internal void Init()
    {
        InitLoadBar();
        gameObject.SetActive(false);
        Debug.Log("Main Loading init " + instance);
    }

    private void OnEnable()
    {
        ShowNewCard();
    }

    private void ShowNewCard()
    {
        // An index of -1 matches no card, so every card is hidden when hints are disabled.
        int index = Utils.Random(0, cardsToSort.Length);
        if (!GameDataHelper.i.showHintsOnLoading)
        {
            index = -1;
        }
        for (int i = 0; i < cardsToSort.Length; i++)
        {
            cardsToSort[i].SetActive(i == index);
        }
        // Reset here so Update's 5-second countdown restarts after each card change.
        timeToNext = 0;

    }

    private void Update()
    {
        timeToNext += Time.deltaTime;
        if (timeToNext > 5)
        {
            ShowNewCard();
        }
    }

    private void InitLoadBar()
    {
        if (loadbar)
        {
            // The designed width is taken as the 100% width, so this must run before any
            // ShowLoadbar call rescales the bar.
            loadbarMaxWid = loadbar.rectTransform.sizeDelta.x;
            loadbar.enabled = false;
        }
    }

    public void ShowLoadbar(float ratio)
    {
        // On the streamer screen nothing is updated unless the game setting allows the bar there.
        if (isStreamerScreen && !GameDataHelper.i.showLoadBarAtStreamerScreen) {
            return;
        }    
        // The bar width scales linearly. With a full width of 400 and a ratio of 0.5, the width
        // becomes 200 and the label reads "50%". A negative ratio hides the bar and leaves the
        // label as it was.
        if (ratio >= 0)
        {            
            if (loadbar)
            {
                loadbar.enabled = true;
                Vector2 s = loadbar.rectTransform.sizeDelta;
                s.x = loadbarMaxWid * ratio;
                loadbar.rectTransform.sizeDelta = s;
            }
            if (loadText)
            {
                loadText.text = Mathf.Round(ratio*100).ToString() + "%";
            }
        }
        else if (loadbar)
        {

            loadbar.enabled = false;
        }        
    }

    internal void ShowNewLoading()
    {
        // The bar is reset to 0 before activation, and activation runs OnEnable, which picks a new
        // card.
        ShowLoadbar(0);
        gameObject.SetActive(true);
    }
}
