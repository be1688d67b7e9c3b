/*
 * Resolution option control that reflects ResolutionManager's current resolution in a slider and a
 * label. The prev and next buttons ask the manager to switch resolution. Update polls the manager
 * and refreshes the display whenever the index or the fullscreen state changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResolutionHandler : OptBtBase
{
    private List<Vector2> currentResolutions;

    #region Public Properties

    public Text text;
    public Slider slider; 
    #endregion

    #region Private Properties

    private int currResIndex;
    private string currResText;
    private bool wasFullscreen;

    #endregion

    private void OnEnable()
    {
        RefreshResolutions();
    }


    public override void ClickPrev()
    {
        ResolutionManager.Instance.SwitchResolution(false);
        base.ClickPrev();
    }

    public override void ClickNext()
    {
        ResolutionManager.Instance.SwitchResolution(true);
        base.ClickNext();
    }



    /// <summary>
    /// The slider value is the index divided by the last index. With 5 resolutions, index 2 gives 2
    /// / 4 = 0.5, and the last index always gives 1.
    /// </summary>
    private void RefreshResolutions()
    {
        currentResolutions = ResolutionManager.Instance.GetResolutionsList();
        currResIndex = ResolutionManager.Instance.GetCurrentResolutionIndex();
        currResText = ResolutionManager.Instance.GetCurrentResolutionText();
        wasFullscreen = ResolutionManager.Instance.IsFullscreen();

        float val = ((float)currResIndex) / (float)(currentResolutions.Count -1);
        slider.value = val;


        text.text = currResText;
    }

    private void Update()
    {
        // Polling also catches changes made outside these buttons, such as a fullscreen toggle.
        if(wasFullscreen != ResolutionManager.Instance.IsFullscreen() || currResIndex != ResolutionManager.Instance.GetCurrentResolutionIndex())
        {
            RefreshResolutions();
        }
    }





}
