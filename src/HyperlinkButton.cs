/*
 * Button handlers: one opens the hyperlink field through Unity, the other opens a store page in
 * the Steam overlay.
 */
using UnityEngine;

public class HyperlinkButton : MonoBehaviour
{
    public string hyperlink = "https://studio.example/page";

    public void OpenHyperlink()
    {
        Application.OpenURL(hyperlink);
    }

    public void OpenWishlistLink()
    {
        Steamworks.SteamFriends.ActivateGameOverlayToStore(new Steamworks.AppId_t(0u), Steamworks.EOverlayToStoreFlag.k_EOverlayToStoreFlag_None);
    }
}
