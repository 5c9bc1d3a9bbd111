using System;
using System.Collections.Generic;
using TalteZa.Entities;

namespace TalteZa.Services
{
    /// <summary>
    /// The unread messages that one check of <see cref="ChatService"/> found.
    /// </summary>
    public class ChatMessagesReceivedEventArgs : EventArgs
    {
        public ChatMessagesReceivedEventArgs(IList<ChatMessage> messages)
        {
            Messages = messages ?? new ChatMessage[0];
        }

        public IList<ChatMessage> Messages { get; }
    }
}
