/*
 * Shows the one text object that matches the Twitch shop state and hides the other two, so a state
 * matching none hides all three.
 */
using UnityEngine;

public class IngameShopObjectSwitcherForTwitch : MonoBehaviour
{
    [SerializeField] private IngameShop ingameShop;

    [Header("Game Objects")]
    [SerializeField] private GameObject finalTwitchOffText;
    [SerializeField] private GameObject initialTwitchOnText;
    [SerializeField] private GameObject finalTwitchOnText;

    private void OnEnable()
    {
        SwitchText(ingameShop.twitchIntegration.ShopState);
        // The current state is applied before subscribing so the text is correct even if no change
        // event fires while enabled.
        ingameShop.twitchIntegration.onShopStateChanged.AddListener(SwitchText);
    }

    private void OnDisable()
    {
        ingameShop.twitchIntegration.onShopStateChanged.RemoveListener(SwitchText);
    }

    private void SwitchText(TwitchShopState state)
    {
        finalTwitchOffText.SetActive(state == TwitchShopState.FinalTwitchOff);
        initialTwitchOnText.SetActive(state == TwitchShopState.InitialTwitchOn);
        finalTwitchOnText.SetActive(state == TwitchShopState.FinalTwitchOn);
    }
}
