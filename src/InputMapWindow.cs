/*
 * Builds a two-column list of remappable controls from
 * PlayerInput.player.customizablePlayerActions by cloning a template row. The player rebinds a
 * control by clicking its row and pressing a key, button or mouse button. A click goes from
 * InputButtonClicked to ClickedToChangeKey to StartListeningForKey. InControl then calls
 * OnBindingFound, which rejects cancel or reserved inputs, moves the binding onto the chosen
 * action and schedules a redraw. Timers run on unscaled time, so the window works while the game
 * is paused.
 */
using System.Collections.Generic;
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InputMapWindow : BaseWindowUI
{
    public Selectable defaultsButton;
    public Selectable exitButton;

    /// <summary>
    /// Every row clone made by RefreshScreen; OnEnable destroys them before redrawing.
    /// </summary>
    List<GameObject> butts = new List<GameObject>();

    /// <summary>
    /// Set after any binding change or reset; OnDisable logs once and clears it.
    /// </summary>
    bool dirtyThing = false;

    /// <summary>
    /// Seconds left during which row clicks are ignored; each RefreshScreen restarts it at 1.
    /// </summary>
    float lazyAssTimer = 1f;

    public GameObject inputUIObject;

    /// <summary>
    /// Rows per column, recomputed in RefreshScreen as half the action count rounded up.
    /// </summary>
    int numObjsY = 8;

    public override void OnEnable()
    {
        gameObject.SetActive(true);
        ClearButts();

        RefreshScreen();
    }

    void OnDisable()
    {
        
        if (dirtyThing)
        {
            Debug.Log("Salvar dados! oi!");
            dirtyThing = false;
        }
    }

    void ClearButts()
    {
        foreach (var item in butts)
        {
            Destroy(item);
        }
        butts.Clear();
    }

    public override void Update()
    {
        base.Update();
        // Unscaled time keeps both countdowns running when Time.timeScale is zero.
        lazyAssTimer -= Time.unscaledDeltaTime;
        
        // A positive value is a pending redraw; it fires once, when the countdown crosses zero.
        if (pleaseUpdateMee > 0)
        {
            pleaseUpdateMee -= Time.unscaledDeltaTime;
            if (pleaseUpdateMee <= 0)
                RefreshScreen();
        }
    }

    public void ResetToDefaults()
    {
        PlayerInput.player.ResetToDefaults();

        RefreshScreen();
        dirtyThing = true;
    }

    /// <summary>
    /// Row clones in the same order as customizablePlayerActions, so a row's index is its action's
    /// index.
    /// </summary>
    List<GameObject> inputFields = new List<GameObject>();
    void RefreshScreen()
    {
        lazyAssTimer = 1f;
        pressAnyKeyText.transform.parent.gameObject.SetActive(false);
        foreach (var item in inputFields)
        {
            Destroy(item);
        }
        inputFields.Clear();
       
        // With 13 actions this gives 7 rows: indexes 0 to 6 fill the first column and 7 to 12 the
        // second.
        numObjsY = Mathf.CeilToInt(PlayerInput.player.customizablePlayerActions.Count / 2f);

        // Two extra slots after the rows hold the defaults and exit buttons.
        buttonSet = new Selectable[PlayerInput.player.customizablePlayerActions.Count + 2];
        for (int i = 0; i < PlayerInput.player.customizablePlayerActions.Count; i++)
        {
            GameObject go1 = Instantiate(inputUIObject);
            
            // Passing false keeps the template's local layout, so the clone starts at the
            // template's anchored position.
            go1.transform.SetParent(inputUIObject.transform.parent, false);
            var rectTransform = go1.GetComponent<RectTransform>();

            float xPos = rectTransform.anchoredPosition.x;
            float yPos = rectTransform.anchoredPosition.y;
            int objDirIndex = i;
            // Example with 7 rows: i = 9 moves one scaled width to the right and uses row 2, so it
            // sits two scaled heights below the template.
            if (i >= numObjsY)
            {
                objDirIndex -= numObjsY;
                xPos += (rectTransform.sizeDelta.x * rectTransform.localScale.x);
            }
            yPos -= (rectTransform.sizeDelta.y * objDirIndex * rectTransform.localScale.x);
            
            rectTransform.anchoredPosition = new Vector2(xPos, yPos);
            // The template is deactivated at the end of each refresh, so later clones are copied
            // inactive and must be switched on.
            go1.SetActive(true);
            inputFields.Add(go1);

            var hashLabelInputField = go1.GetComponent<Selectable>();
            buttonSet[i] = hashLabelInputField;
            go1.name = PlayerInput.player.customizablePlayerActions[i].Name;
            var str = PlayerInput.player.customizablePlayerActions[i].Name + ": ";
            
            foreach (var item in PlayerInput.player.customizablePlayerActions[i].Bindings)
            {
                str += item.Name + ", ";
            }
         
            go1.GetComponent<TextMeshProUGUI>().text = str.ToUpper(); 

            butts.Add(go1);
        }

        buttonSet[buttonSet.Length - 2] = defaultsButton;
        buttonSet[buttonSet.Length - 1] = exitButton;
        CheckCurrentButtonsList(buttonSet);

        inputUIObject.SetActive(false);
    }

    public void ClickedToChangeKey( PlayerAction playerAction)
    {
        // Clicks within a second of the last redraw are ignored.
        if (lazyAssTimer > 0)
        {
            return;
        }
        lastPlayerAction = playerAction;
        pressAnyKeyText.transform.parent.gameObject.SetActive(true);
        // The prompt wording depends on whether the current device is a gamepad, and the action
        // name is also looked up through StringMap.
        if (PlayerInput.IsGamepad())
            pressAnyKeyText.text = (StringMap.getText("ID_HUD_PRESS_A_KEY_GAMEPAD_I") + " " + StringMap.getText(playerAction.Name) +" "+ StringMap.getText("ID_HUD_PRESS_A_KEY_GAMEPAD_II")).ToUpper();
        else
            pressAnyKeyText.text = (StringMap.getText("ID_HUD_PRESS_A_KEY_MOUSE_I") + " " + StringMap.getText(playerAction.Name) + " "+ StringMap.getText("ID_HUD_PRESS_A_KEY_MOUSE_II")).ToUpper();

        StartListeningForKey(playerAction);
    }
    
    PlayerAction lastPlayerAction;


    public void InputButtonClicked(GameObject go)
    {
        // A row that matches go starts listening for the action at the same index.
        for (int i = 0; i < inputFields.Count; i++)
        {
            if (go == inputFields[i])
            {
                PlayerAction act = PlayerInput.player.customizablePlayerActions[i];
                Debug.Log("playerAction: " + act);

                ClickedToChangeKey(act);
               
            }
            
        }
        
    }

    public TextMeshProUGUI pressAnyKeyText;

    void StartListeningForKey(PlayerAction clickedPlayerAction)
    {
        Debug.Log("act: " + clickedPlayerAction.ListenOptions);
        // The callbacks are set on the clicked action's own options. Modifier keys such as Shift
        // can bind on their own, and mouse buttons are accepted.
        clickedPlayerAction.ListenOptions.OnBindingFound = OnBindingFound;
        clickedPlayerAction.ListenOptions.OnBindingAdded = OnBindingAdded;
        clickedPlayerAction.ListenOptions.IncludeModifiersAsFirstClassKeys = true;
        clickedPlayerAction.ListenOptions.IncludeMouseButtons = true;
        clickedPlayerAction.ListenForBinding();
        Debug.Log("start listening!");
        
    }
    void OnBindingAdded(PlayerAction action, BindingSource binding)
    {
        for (int i = 0; i < action.Bindings.Count; i++)
        {
            Debug.Log("Corte minha garganta: " + i +" - "+action.Bindings[i].Name);        
        }
    }

    bool OnBindingFound( PlayerAction action, BindingSource binding )
    {
        Debug.Log("pressed binding: "+binding.DeviceClass+" - "+ binding.DeviceStyle + " - "+binding.Name + " - "+binding.BindingSourceType);                 

        // Escape, the player's cancel binding, or any binding of a non-customizable action ends
        // listening without changing anything.
        if (binding == new KeyBindingSource( new Key[]{ Key.Escape } )  || PlayerInput.player.BindIsCancel(binding) || BindIsNotAvailable(binding))
        {
            Debug.Log("pressed cancel on binding!");
            action.StopListeningForBinding();
            pressAnyKeyText.transform.parent.gameObject.SetActive(false);
            return false;
        }            


        // The pressed binding is removed from every customizable action once the cancel check
        // has passed, so a key ends up on at most one action.
        for (int i = 0; i < PlayerInput.player.customizablePlayerActions.Count; i++)
        {
            if (PlayerInput.player.customizablePlayerActions[i].Bindings.Contains(binding))
            {
                PlayerInput.player.customizablePlayerActions[i].RemoveBinding(binding);
            }
        }

        // The binding is added by hand, since this callback returns false and so InControl does
        // not add it itself.
        action.AddBinding(binding);
        pressAnyKeyText.transform.parent.gameObject.SetActive(false);
        action.StopListeningForBinding();
        
        PlayerInput.player.UpdateInputMode();

        // Redraws after 0.125 seconds of unscaled time; the redraw then blocks new clicks for a
        // further second.
        pleaseUpdateMee = .125f;
        dirtyThing = true;

        return false;
    }

    float pleaseUpdateMee = 0;

    /// <summary>
    /// True when the binding equals any binding of a non-customizable action, which keeps those
    /// inputs off the rebinding screen.
    /// </summary>
    internal bool BindIsNotAvailable(BindingSource binding)
    {
        foreach (PlayerAction nonCustomizableAction in PlayerInput.player.nonCustomizableActions)
        {
            foreach (BindingSource nonBindSource in nonCustomizableAction.Bindings)
            {
                if (nonBindSource == binding)                
                    return true;                
            }
        }
        return false;
    }
}
