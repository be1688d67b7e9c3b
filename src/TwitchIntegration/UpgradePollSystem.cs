/*
 * Runs one chat poll at a time as a singleton. StartPoll resets the given args and subscribes to
 * chat commands. It can also start a coroutine that posts the options to chat and reposts a recap
 * every SecondsToRecap. Each matching command adds a vote and raises OnPollUpdated. FinishPoll
 * unsubscribes, stops the coroutine and returns the args so the caller can read the winner. A poll
 * also finishes when TwitchManager stops being ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TwitchChatConnect.Client;
using TwitchChatConnect.Data;
using TwitchSDK;
using UnityEngine;

namespace TwitchIntegration {
    public class UpgradePollSystem : MonoBehaviour {

        [SerializeField]
        private bool logOptionsOnTwitchChat = false;
        [SerializeField]
        private string twitchEmoteDivisor = "imGlitch";
        [SerializeField]
        private string pollFlag = "Option";
        public string pollStartMessage = "Voting has started: Vote for one of the options by choosing one of the commands!!!";
        public string[] pollRecapMessages = new[] { "Voting still continues: don't forget to vote for one of the upgrades!!!",
            "Vote before the poll ends!!!"};
        public bool usePollStringsAsLocalizationKey = false;

        private int currentRecapMessage;

        public string PollFlag => pollFlag;


        public event Action<UpgradePollArgs> OnPollStarted;
        public event Action<UpgradePollArgs> OnPollUpdated;
        public event Action<UpgradePollArgs> OnPollFinished;

        public UpgradePollArgs Args { get; private set; }
        public bool RunningPoll { get; private set; }

        public static UpgradePollSystem Instance { get; private set; }

        Coroutine _twitchLogCoroutine;

        private void Awake() {
            // A second instance destroys only this component, so the first one stays as Instance.
            if (Instance != null) {
                Destroy(this);
                return;
            }
            Instance = this;

        }

        private void Start() {
            // Subscribing in Start runs after every Awake in the scene, so TwitchManager.Instance
            // has already been assigned.
            TwitchManager.Instance.onReadyStateChanged.AddListener(StopVotingOnTwitchSystemStop);
        }

        private void OnDestroy() {
            TwitchManager.Instance.onReadyStateChanged.RemoveListener(StopVotingOnTwitchSystemStop);
        }

        private void StopVotingOnTwitchSystemStop(bool ready) {
            if (!ready) {
                FinishPoll();
            }
        }

        public void StartPoll(UpgradePollArgs args) {
            // A StartPoll while a poll is running is ignored, and its args are not used.
            if (RunningPoll) {
                return;
            }

            RunningPoll = true;
            Args = args;
            Args.ResetPoll();
            TwitchChatClient.instance.onChatCommandReceived += OnChatCommand;
            // Stops any log coroutine left from an earlier poll before possibly starting a new
            // one.
            if (_twitchLogCoroutine != null) {
                StopCoroutine(_twitchLogCoroutine);
            }
            if (logOptionsOnTwitchChat) {
                _twitchLogCoroutine = StartCoroutine(TwitchLog());
            }

            OnPollStarted?.Invoke(Args);
            Debug.Log("STARTED POLL");
        }

        public UpgradePollArgs FinishPoll() {
            // Returns null when no poll is running; otherwise returns the same Args object, whose
            // GetWinner gives the result.
            if (!RunningPoll) {
                return null;
            }

            RunningPoll = false;
            if (_twitchLogCoroutine != null) {
                StopCoroutine(_twitchLogCoroutine);
            }
            TwitchChatClient.instance.onChatCommandReceived -= OnChatCommand;
            OnPollFinished?.Invoke(Args);
            Debug.Log("FINISHED POLL");
            return Args;
        }

        private void OnChatCommand(TwitchChatCommand chatCommand) {
            // For example, "!ABC" becomes "abc" before the vote lookup.
            string command = chatCommand.Command.ToLower().Replace("!", "");
            Debug.Log(command);
            if (Args.AddVote(command)) {
                OnPollUpdated?.Invoke(Args);
            }
        }

        public IEnumerator TwitchLog() {
            TwitchChatClient.instance.SendChatMessage(Args.GetTextToShow(twitchEmoteDivisor));
            float time = 0;
            // The loop ends on the first frame after RunningPoll turns false, unless FinishPoll
            // has already stopped the coroutine.
            while (RunningPoll) {
                // Scaled Time.deltaTime pauses the recap timer while timeScale is 0, unlike the
                // chat view's unscaled throttle.
                time += Time.deltaTime;
                if (time >= Args.SecondsToRecap) {
                    time = 0;
                    TwitchChatClient.instance.SendChatMessage(Args.GetTextToShow(twitchEmoteDivisor, true));
                }
                yield return null;
            }
        }

        /// <summary>
        /// Does nothing when there is no instance or no poll is running.
        /// </summary>
        public static void FinishPollIfRunning() {
            if (Instance && Instance.RunningPoll) {
                Instance.FinishPoll();
            }
        }

    }
}
