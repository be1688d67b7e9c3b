/*
 * Holds the data and logic for one chat poll. UpgradePollArgs keeps the options, counts votes by
 * command name and stores each option's share of the total. It also picks a winner with a random
 * tie-break and builds the chat announcement text. UpgradePollCommand is one option. ResetPoll
 * must run before voting, because it zeroes the counts and fills the dictionary that AddVote looks
 * up.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TwitchIntegration {
    public class UpgradePollArgs {
        public string StartMessage;
        public string[] RecapMessages;
        public float SecondsToRecap = 15;
        public int Votes;
        public Dictionary<string, UpgradePollCommand> CommandDictionary = new();

        public UpgradePollCommand[] Commands;


        /// <summary>
        /// Static scratch slot for TryGetValue, shared by all instances.
        /// </summary>
        private static UpgradePollCommand _commandHandle;
        private UpgradePollCommand _winner;


        public void ResetPoll() {
            Votes = 0;
            _winner = null;
            CommandDictionary.Clear();
            // Dictionary.Add throws if two commands share the same name.
            foreach(UpgradePollCommand command in Commands) {
                command.Votes = 0;
                CommandDictionary.Add(command.Command, command);
            }
        }

        public UpgradePollCommand GetWinner(bool recalculate = false) {
            // Returns the cached winner unless recalculate is true; ResetPoll clears the cache.
            if (_winner != null && !recalculate) {
                return _winner;
            }

            List<UpgradePollCommand> options = new();
            foreach (UpgradePollCommand option in Commands) {
                // Builds the list of options tied for the highest count. An option equal to the
                // current leader joins the list; a higher one replaces it. For example, votes 2,
                // 5, 5 leave the last two.
                if(options.Count <= 0) {
                    options.Add(option);
                } else {
                    if(options[0].Votes == option.Votes) {
                        options.Add(option);
                    } else if (option.Votes > options[0].Votes) {
                        options.Clear();
                        options.Add(option);
                    }
                }
            }
            // Only an empty Commands array gives null.
            if (options.Count == 0) {
                return null;
            }
            if (options.Count == 1) {
                return _winner = options[0];
            }
            // A tie is settled by a uniform random pick, which is then cached so later calls
            // return the same option.
            return _winner = options.ToList()[Random.Range(0, options.Count)];
        }

        public bool AddVote(string command) {
            // The lookup is exact and case-sensitive. UpgradePollSystem lowercases commands and
            // strips "!" before calling, so keys containing uppercase letters never match chat
            // input.
            if (!CommandDictionary.TryGetValue(command, out _commandHandle)) {
                return false;
            }
            Votes++;
            _commandHandle.Votes++;
            Debug.Log($"Command Update: {_commandHandle}:{_commandHandle.Votes}");
            UpdatePercentages();
            return true;
        }

        public void UpdatePercentages() {
            foreach(var command in CommandDictionary.Values) {
                // For example, 1 vote out of 4 gives 0.25; with no votes at all, every share is 0.
                command.Percentage = Votes > 0 ? (float)command.Votes / (float)Votes : 0;
            }
        }

        public string GetTextToShow(string twitchEmoteDivisor, bool isRecap = false) {
            // The result is the start or recap message, an emote, then "!COMMAND: description" for
            // each option, joined by the given divisor.
            string result =  (isRecap ? GetNextRecapMessage() : StartMessage) + " imGlitch ";
            var Texts = Commands.Select(commandLine => "!" + commandLine.Command.ToUpper() + ": " + commandLine.Description);
            return result + string.Join(" " + twitchEmoteDivisor + " " , Texts );
        }

        private int _recapIterator = 0;
        private string GetNextRecapMessage() {
            // Cycles through RecapMessages, wrapping back to the first after the last.
            if(_recapIterator >= RecapMessages.Length) {
                _recapIterator = 0;
            }
            return RecapMessages[_recapIterator++];
        }
    }
    public class UpgradePollCommand {
        public int IndexReference;
        public string Command;
        public string Description;
        public int Votes;
        public float Percentage;
        public GameObject cardObject;

    }
}
