// Stand-in for TwitchChatConnect's config and data types (TwitchChatConnect.Config, TwitchChatConnect.Data): plain values.
using System.Collections.Generic;
using UnityEngine;

namespace TwitchChatConnect.Config
{
    public class TwitchConnectConfig
    {
        public readonly string username, userToken, channelName;

        public TwitchConnectConfig(string username, string userToken, string channelName)
        {
            this.username = username;
            this.userToken = userToken;
            this.channelName = channelName;
        }
    }

    public class TwitchConnectData : ScriptableObject
    {
    }
}

namespace TwitchChatConnect.Data
{
    public class TwitchUserBadge
    {
        public string Name, Version;
    }

    public class TwitchUser
    {
        public string Username { get; }
        public string DisplayName { get; }
        public bool IsSub { get; }
        public List<TwitchUserBadge> Badges { get; } = new List<TwitchUserBadge>();

        /// <summary>
        /// Display name always equals the username here, IsSub stays false and Badges empty, and
        /// Bits on messages and commands stays 0, since no chat tags are parsed.
        /// </summary>
        public TwitchUser(string username)
        {
            Username = DisplayName = username;
        }
    }

    public class TwitchChatMessage
    {
        public TwitchUser User { get; }
        public string Message { get; }
        public int Bits { get; }
        public bool IsHighlighted { get; }

        public TwitchChatMessage(TwitchUser user, string message)
        {
            User = user;
            Message = message;
        }
    }

    public class TwitchChatCommand
    {
        public TwitchUser User { get; }
        public string Command { get; }
        public string[] Parameters { get; }
        public int Bits { get; }

        public TwitchChatCommand(TwitchUser user, string command, string[] parameters)
        {
            User = user;
            Command = command;
            Parameters = parameters;
        }
    }

    public class TwitchChatReward
    {
        public TwitchUser User { get; }
        public string CustomRewardId { get; }
        public int Bits { get; }
        public string Message { get; }
    }
}
