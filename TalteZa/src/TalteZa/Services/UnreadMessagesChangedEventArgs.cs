using System;
using System.Collections.Generic;
using TalteZa.Models.Chat;

namespace TalteZa.Services
{
    /// <summary>
    /// Event args for chat notifier
    /// </summary>
    public class UnreadMessagesChangedEventArgs
    {
        public IList<ChatMessageModel> AddedMessages { get; set; }

        public IList<ValueTuple<int, int>> RemovedMessages { get; set; }
    }
}
