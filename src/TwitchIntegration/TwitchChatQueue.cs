/*
 * Keeps the most recent chat messages from TwitchChatClient in a bounded queue, reachable through
 * a static instance.
 */
using TwitchChatConnect.Client;
using TwitchChatConnect.Data;
using UnityEngine;
using System.Collections.Generic;

namespace TwitchIntegration
{
    public class TwitchChatQueue : MonoBehaviour
    {
        public static TwitchChatQueue Instance { get; private set; }
        public Queue<TwitchChatMessage> MessageQueue { get; } = new Queue<TwitchChatMessage>();

        [SerializeField] int messageLimit = 10;

        void Awake()
        {
            if (Instance != null) 
            {
                // A second copy removes only this component, not its GameObject, and leaves
                // Instance unchanged.
                Destroy(this);
                return;
            }

            Instance = this;
        }

        void Start()
        {
            TwitchChatClient.instance.onChatMessageReceived += AddMessageToQueue;
        }

        void OnDestroy()
        {
            TwitchChatClient.instance.onChatMessageReceived -= AddMessageToQueue;
        }

        public void AddMessageToQueue(TwitchChatMessage chatMessage)
        {
            MessageQueue.Enqueue(chatMessage);

            // With a limit of 10, the 11th message drops the oldest so 10 remain. A limit of 0
            // leaves the queue empty after each add.
            if (MessageQueue.Count > messageLimit) 
                MessageQueue.Dequeue();
        }
        
    }
}
