/*
 * Shows the streamer's user name from TwitchManager's StreamInfo, with a loading icon until the
 * name is available.
 */
using TMPro;
using TwitchSDK;
using UnityEngine;

namespace TwitchIntegration.UI {

  public class TwitchChannelName : MonoBehaviour {

    [SerializeField]
    private TextMeshProUGUI text;

    [SerializeField]
    private GameObject loadingIcon;

    private void OnEnable() {

      // The Ready flag, not StreamInfo itself, decides whether the name is shown; while not ready,
      // the text is cleared and the icon shown.
      if (TwitchManager.Instance.Ready) {
        UpdateChannelName(TwitchManager.Instance.StreamInfo);
      } else {
        ResetState();
      }

      TwitchManager.Instance.onStreamInfoReceived.AddListener(UpdateChannelName);

    }

    private void OnDisable() {
      TwitchManager.Instance.onStreamInfoReceived.RemoveListener(UpdateChannelName);
    }

    private void UpdateChannelName(StreamInfo info) {
      text.text = info.UserName;
      loadingIcon.SetActive(false);
    }

    public void ResetState() {
      text.text = "";
      loadingIcon.SetActive(true);
    }
  }
}
