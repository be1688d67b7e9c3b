/*
 * Formats chat messages as rich-text lines of a colored sender name, a colon, the message and a
 * newline. Each sender gets a random palette color the first time it is seen. That color is reused
 * from a static cache for all of the sender's later lines.
 */
using System;
using System.Collections.Generic;
using TwitchChatConnect.Data;
using UnityEngine;

namespace TwitchIntegration.UI.Chat
{
    public static class TwitchChatToString
    {

        /// <summary>
        /// The cache lasts as long as the static class and grows by one entry per distinct display
        /// name; nothing here clears it.
        /// </summary>
        private static readonly Dictionary<string, string> _headerCollection = new();
        /// <summary>
        /// Shared scratch field that TryGetValue writes into, not per-call state.
        /// </summary>
        private static string _header;

        static string[] colors = { "#FF0000", "#0000FF", "#00FF00", "#B22222", "#FF7F50", "#9ACD32", "#FF4500", "#2E8B57", "#DAA520", "#D2691E", "#5F9EA0", "#1E90FF", "#FF69B4", "#8A2BE2", "#00FF7F"};

        private static string GetRandomTwitchNameHexColor() {
            // Unity's integer Range excludes its max, so any index from 0 to Length-1 can be
            // picked.
            return colors[UnityEngine.Random.Range(0, colors.Length)];
        }

        private static string GetUserHeader(string sender) {
            if(!_headerCollection.TryGetValue(sender, out _header)) {
                _header = GenerateUserHeader(sender);
                _headerCollection.Add(sender, _header);
            }

            return _header;
        }

        private static string GenerateUserHeader(string sender) {
            return "<color=" + GetRandomTwitchNameHexColor() + ">" + sender + "</color>:";
        }

        private static string GenerateChatLine(string sender, string message) {
            return GetUserHeader(sender) + message + '\n';
        }

        public static string GenerateChatLine(this TwitchChatMessage message) {
            return GenerateChatLine(message.User.DisplayName, message.Message);
        }
    }
}
