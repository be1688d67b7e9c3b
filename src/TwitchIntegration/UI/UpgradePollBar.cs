/*
 * Shows the running upgrade poll on a set of cards. When a poll starts, it reveals the container
 * and places each option's card image. After each vote, it refreshes the card percentages. When
 * the poll finishes, it hides the container. Start first syncs with a poll already running, then
 * subscribes to UpgradePollSystem's events.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TwitchIntegration.UI {
    public class UpgradePollBar : MonoBehaviour {

        [SerializeField]
        private GameObject container;

        [SerializeField]
        private CardItem[] cards;

        private void Start() {
            if(UpgradePollSystem.Instance.RunningPoll) {
                OnPollStart(UpgradePollSystem.Instance.Args);
            } else {
                ResetPanel();
            }

            UpgradePollSystem.Instance.OnPollStarted += OnPollStart;
            UpgradePollSystem.Instance.OnPollUpdated += OnPollUpdate;
            UpgradePollSystem.Instance.OnPollFinished += OnPollStop;
        }

        private void OnDestroy() {
            UpgradePollSystem.Instance.OnPollStarted -= OnPollStart;
            UpgradePollSystem.Instance.OnPollUpdated -= OnPollUpdate;
            UpgradePollSystem.Instance.OnPollFinished -= OnPollStop;
        }

        private void OnPollStart(UpgradePollArgs args) {
            container.SetActive(true);

            // Fills only as many cards as both arrays allow. For example, 3 cards and 2 commands
            // leaves the third card untouched.
            for (int i = 0; i < cards.Length && i < args.Commands.Length; i++) {
                cards[i].PlaceSlotImage(args.Commands[i].cardObject);
            }

            // Applies the starting percentages right away instead of waiting for the first vote.
            OnPollUpdate(args);
        }

        private void OnPollUpdate(UpgradePollArgs args) {
            for (int i = 0; i < cards.Length && i < args.Commands.Length; i++) {
                cards[i].SetPercentage(args.Commands[i].Percentage);
            }
        }

        private void OnPollStop(UpgradePollArgs args) {
            ResetPanel();
        }

        private void ResetPanel() {
            container.SetActive(false);
        }
    }
}
