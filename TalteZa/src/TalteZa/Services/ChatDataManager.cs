/*
 * Each check of ChatService replaces the unread set as a whole. SetUnreadMessages compares the old
 * and new sets by message id and raises a change only when they differ. The lookup by conversation
 * is rebuilt from the current array on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Models.Chat;

namespace TalteZa.Services
{
    /// <summary>
    /// The chat's unread messages, as the chat service last read them, grouped by conversation; raises
    /// <see cref="UnreadMessagesChanged"/> with the messages that came and went.
    /// </summary>
    public class ChatDataManager
    {
        private readonly object m_locker = new object();
        private ChatService m_chatService;

        public event EventHandler<UnreadMessagesChangedEventArgs> UnreadMessagesChanged;

        public ChatService ChatService
        {
            get => m_chatService;
            set
            {
                // Moves the MessagesReceived subscription from the old service to the new one, so
                // a single service feeds this manager.
                if (m_chatService != null)
                    m_chatService.MessagesReceived -= ChatService_MessagesReceived;
                m_chatService = value;
                if (m_chatService != null)
                    m_chatService.MessagesReceived += ChatService_MessagesReceived;
            }
        }

        public ChatMessageModel[] UnreadMessages { get; private set; } = new ChatMessageModel[0];

        /// <summary>The unread messages by conversation id.</summary>
        public ILookup<int, ChatMessageModel> UnreadConversations => UnreadMessages.ToLookup(x => x.ConversationId);

        /// <summary>Forgets the unread messages and reads them again.</summary>
        public Task ReInitializeConversations()
        {
            // Clearing first raises a removal for every known message, so the next check reports
            // all unread messages as added and the notifier fires again. With no ChatService the
            // task does nothing.
            SetUnreadMessages(new ChatMessageModel[0]);
            return Task.Run(() => ChatService?.Check());
        }

        public void SetUnreadMessages(IEnumerable<ChatMessageModel> messages)
        {
            // Null input counts as no unread messages.
            var newMessages = (messages ?? Enumerable.Empty<ChatMessageModel>()).ToArray();
            UnreadMessagesChangedEventArgs args;
            lock (m_locker)
            {
                // Compares by id under the lock. For example, old {1,2} and new {2,3} give added
                // [3] and removed [(conversation of 1, 1)].
                var oldIds = new HashSet<int>(UnreadMessages.Select(x => x.Id));
                var newIds = new HashSet<int>(newMessages.Select(x => x.Id));
                args = new UnreadMessagesChangedEventArgs
                {
                    AddedMessages = newMessages.Where(x => !oldIds.Contains(x.Id)).ToList(),
                    RemovedMessages = UnreadMessages.Where(x => !newIds.Contains(x.Id)).Select(x => (x.ConversationId, x.Id)).ToList(),
                };
                UnreadMessages = newMessages;
            }

            // Raised outside the lock and only on a change, so a check that returns the same
            // messages stays silent.
            if (args.AddedMessages.Count > 0 || args.RemovedMessages.Count > 0)
                UnreadMessagesChanged?.Invoke(this, args);
        }

        private void ChatService_MessagesReceived(object sender, ChatMessagesReceivedEventArgs e)
        {
            SetUnreadMessages(e.Messages.Select(ToModel));
        }

        private static ChatMessageModel ToModel(ChatMessage message)
        {
            return new ChatMessageModel
            {
                Id = message.Id,
                ConversationId = message.ConversationId,
                SenderId = message.SenderId,
                SendingDate = message.SendingDate,
                Content = message.Content,
                SenderName = message.SenderId == 0 ? "Allaren ERP" : DbDictionaries.GetEmployee(message.SenderId)?.Name,
            };
        }
    }
}
