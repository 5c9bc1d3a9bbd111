/*
 * Carries a change to the unread messages: new messages as models, and removed ones as pairs of
 * conversation id and last message id.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Allaren.Modules.Chat.Data.Models;
using Allaren.Modules.Chat.Data.Repositories;

namespace Allaren.Modules.Chat.Logic
{
    public class UnreadMessagesChangedEventArgs
    {
        public IList<ChatMessageModel> AddedMessages { get; set; }
        public IList<(int conversationId, int lastMessageId)> RemovedMessages { get; set; }
    }
}
