/*
 * Shows the device login code from TwitchManager, with a loading icon until auth info exists, and
 * updates whenever new auth info arrives while enabled.
 */
using TMPro;
using TwitchSDK;
using UnityEngine;

namespace TwitchIntegration.UI {

  public class TwitchAuthCode : MonoBehaviour {

    [SerializeField]
    private TextMeshProUGUI text;

    [SerializeField]
    private GameObject loadingIcon;

    private void OnEnable() {

      // Covers auth info that arrived while this was disabled, since the listener is removed in
      // OnDisable.
      if (TwitchManager.Instance.HaveAuthInfo) {
        UpdateAuthCode(TwitchManager.Instance.AuthInfo);
      } else {
        ResetState();
      }

      TwitchManager.Instance.onAuthInfoReceived.AddListener(UpdateAuthCode);
    }

    private void OnDisable() {
      TwitchManager.Instance.onAuthInfoReceived.RemoveListener(UpdateAuthCode);
    }

    private void UpdateAuthCode(AuthenticationInfo info) {
      text.text = info.UserCode;
      loadingIcon.SetActive(false);
    }

    public void ResetState() {
      text.text = "";
      loadingIcon.SetActive(true);
    }
  }
}
