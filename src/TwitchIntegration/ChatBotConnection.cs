/*
 * Connects a Twitch chat bot to the streamer's channel once stream info is known. It also holds
 * handlers that format and answer chat commands, reward redemptions and messages. Start connects
 * at once when TwitchManager is already ready; otherwise it waits for onStreamInfoReceived, which
 * TwitchAuthLoggedInStateBase raises after storing the stream info. Success and failure come back
 * through BotConnected and FailedToConnectBot.
 */
using System.Linq;
using TwitchChatConnect.Client;
using TwitchChatConnect.Config;
using TwitchChatConnect.Data;
using TwitchSDK.Interop;
using UnityEngine;

namespace TwitchIntegration
{
    public class ChatBotConnection : MonoBehaviour
    {
        /// <summary>
        /// Bot account name and OAuth token, set in the Inspector. Together with the channel name
        /// they form the TwitchConnectConfig.
        /// </summary>
        [SerializeField] private string botName;
        [SerializeField] private string botOAuth;
        /// <summary>
        /// Connect checks this to skip a new attempt, and both callbacks clear it.
        /// </summary>
        private bool tryingToConnect;

        public void Start()
        {
            if (TwitchManager.Instance.Ready)
            {
                Connect(TwitchManager.Instance.StreamInfo);
            }
            else{ TwitchManager.Instance.onStreamInfoReceived.AddListener(Connect); }
        }

        public void OnDestroy()
        {
            // Pairs with the AddListener in Start so a destroyed component is not called back.
            // Removing a listener that was never added does nothing.
            TwitchManager.Instance.onStreamInfoReceived.RemoveListener(Connect);
        }

        public void Connect(StreamInfo info)
        {
            if (tryingToConnect) return;

            // The channel joined is the logged-in user's UserName from the stream info.
            var connectConfig = new TwitchConnectConfig(botName, botOAuth, info.UserName);
            TwitchChatClient.instance.Init(connectConfig, BotConnected, FailedToConnectBot);
        }

        public void BotConnected()
        {
            tryingToConnect = false;
            Debug.Log($"Twitch Chat Bot Connected");
        }

        public void FailedToConnectBot(string error)
        {
            // Only this exact invalid-config message reports an error and turns the integration
            // off. Any other error string returns here with nothing changed.
            if (!error.Equals("TwitchChatClient.Init :: Twitch connect data is invalid, all fields are mandatory."))
            {
                return;
            }
            tryingToConnect = false;
            TwitchManager.Instance.onError.Invoke(error);
            TwitchManager.Instance.EnableTwitchIntegration(false);
            Debug.LogError("Failed to connect Twitch Chat Bot Connected: " + error);
        }
        
        private void ShowCommand(TwitchChatCommand chatCommand)
        {
            var helloSoData = ScriptableObject.CreateInstance<TwitchConnectData>();
            // Parameters a and b appear as "a - b" in the text.
            var chatCommandParameters = string.Join(" - ", chatCommand.Parameters);

                var debugMessage =
                    $"Command: '{chatCommand.Command}' - " +
                    $"Username: {chatCommand.User.DisplayName} - " +
                    $"Bits: {chatCommand.Bits} - " +
                    $"Sub: {chatCommand.User.IsSub} - " +
                    $"Badges count: {chatCommand.User.Badges.Count} - " +
                    $"Badges: {string.Join("/", chatCommand.User.Badges.Select(badge => badge.Name))} - " +
                    $"Badge versions: {string.Join("/", chatCommand.User.Badges.Select(badge => badge.Version))} - " +
                    $"Parameters: {chatCommandParameters}";
                
                
            

            TwitchChatClient.instance.SendChatMessage($"Hello {chatCommand.User.DisplayName}! I received your message.");

            TwitchChatClient.instance.SendChatMessage($"Hello {chatCommand.User.DisplayName}! This message will be sent in 5 seconds.", 5f);
        }
        
        private void ShowReward(TwitchChatReward chatReward)
        {
                var debugMessage = $"Reward unlocked by {chatReward.User.DisplayName} - " +
                                   $"Reward ID: {chatReward.CustomRewardId} - " +
                                   $"Bits: {chatReward.Bits} - " +
                                   $"Sub: {chatReward.User.IsSub} - " +
                                   $"Badges count: {chatReward.User.Badges.Count} - " +
                                   $"Badges: {string.Join("/", chatReward.User.Badges.Select(badge => badge.Name))} - " +
                                   $"Badge versions: {string.Join("/", chatReward.User.Badges.Select(badge => badge.Version))} - " +
                                   $"Message: {chatReward.Message}";
        }
        
        private void ShowMessage(TwitchChatMessage chatMessage)
        {
                var debugMessage = $"Message by {chatMessage.User.DisplayName} - " +
                                   $"Bits: {chatMessage.Bits} - " +
                                   $"Sub: {chatMessage.User.IsSub} - " +
                                   $"Badges count: {chatMessage.User.Badges.Count} - " +
                                   $"Badges: {string.Join("/", chatMessage.User.Badges.Select(badge => badge.Name))} - " +
                                   $"Badge versions: {string.Join("/", chatMessage.User.Badges.Select(badge => badge.Version))} - " +
                                   $"Is highlighted: {chatMessage.IsHighlighted} - " +
                                   $"Message: {chatMessage.Message}";
            
            // Replies privately to the sender, addressed by Username rather than DisplayName.
            TwitchChatClient.instance.SendWhisper(chatMessage.User.Username, "Thanks for your message!");
        }
    }
}
