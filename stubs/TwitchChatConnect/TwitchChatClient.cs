// Stand-in for TwitchChatConnect's TwitchChatClient (TwitchChatConnect.Client): connects when its config is complete,
// keeps sent messages in a list; received chat lines are injected by the host (Host.TwitchChat).
using System;
using System.Collections.Generic;
using System.Linq;
using TwitchChatConnect.Config;
using TwitchChatConnect.Data;
using UnityEngine;

namespace TwitchChatConnect.Client
{
    public class TwitchChatClient : MonoBehaviour
    {
        public static TwitchChatClient instance { get; private set; }

        public event Action<TwitchChatMessage> onChatMessageReceived;
        public event Action<TwitchChatCommand> onChatCommandReceived;

        public readonly List<string> sentMessages = new List<string>();
        bool connected;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            EngineLoop.onReset += () => instance = null;
        }

        void Awake()
        {
            if (instance)
            {
                Destroy(gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public void Init(TwitchConnectConfig twitchConnectConfig, Action onSuccess, Action<string> onError)
        {
            // Unlike the real client, which opens a network connection to Twitch chat, this
            // succeeds at once whenever the three fields are non-empty.
            connected = !string.IsNullOrEmpty(twitchConnectConfig.username) && !string.IsNullOrEmpty(twitchConnectConfig.userToken) && !string.IsNullOrEmpty(twitchConnectConfig.channelName);
            if (connected)
            {
                onSuccess();
            }
            else
            {
                onError("TwitchChatClient.Init :: Twitch connect data is invalid, all fields are mandatory.");
            }
        }

        /// <summary>
        /// Nothing leaves the process: when connected the text is only added to sentMessages, and
        /// seconds is ignored.
        /// </summary>
        public void SendChatMessage(string message, float seconds = 0)
        {
            if (connected)
            {
                sentMessages.Add(message);
            }
        }

        public void SendWhisper(string username, string message, float seconds = 0)
        {
            SendChatMessage("/w " + username + " " + message);
        }

        internal void Receive(string username, string message)
        {
            if (!connected)
            {
                return;
            }
            var user = new TwitchUser(username);
            if (message.StartsWith("!"))
            {
                string[] words = message.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                onChatCommandReceived?.Invoke(new TwitchChatCommand(user, words[0], words.Skip(1).ToArray()));
            }
            else
            {
                onChatMessageReceived?.Invoke(new TwitchChatMessage(user, message));
            }
        }
    }
}
