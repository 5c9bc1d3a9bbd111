/*
 * Driven by ChatDataManager's change event, which its setter subscribes to. The notification is
 * built from the whole unread set, not just the new messages, after Showing handlers have had the
 * chance to trim or cancel it.
 */
using System;
using System.Linq;
using TalteZa.Device;
using TalteZa.Device.Helpers;
using TalteZa.Modules.Chat.ViewModels;

namespace TalteZa.Services
{
    /// <summary>
    /// Shows a notification when new unread chat messages come; <see cref="Showing"/> lets the app leave out the
    /// messages that the user sees already or cancel the notification.
    /// </summary>
    public class ChatNotifier
    {
        private ChatDataManager m_chatDataManager;

        public event EventHandler<NotificationShowingEventArgs> Showing;

        public long ProfileId { get; set; }

        public string AllarenUserDatabaseHash { get; set; }

        public ChatDataManager ChatDataManager
        {
            get => m_chatDataManager;
            set
            {
                if (m_chatDataManager != null)
                    m_chatDataManager.UnreadMessagesChanged -= ChatDataManager_UnreadMessagesChanged;
                m_chatDataManager = value;
                if (m_chatDataManager != null)
                    m_chatDataManager.UnreadMessagesChanged += ChatDataManager_UnreadMessagesChanged;
            }
        }

        private void ChatDataManager_UnreadMessagesChanged(object sender, UnreadMessagesChangedEventArgs e)
        {
            // Removals alone never notify.
            if (e.AddedMessages == null || e.AddedMessages.Count == 0)
                return;

            // Handlers receive the full unread array and may replace it.
            var args = new NotificationShowingEventArgs { UnreadMessages = ChatDataManager.UnreadMessages };
            Showing?.Invoke(this, args);
            // Nothing is shown when a handler cancels or leaves no messages.
            if (args.Handled || args.UnreadMessages == null || args.UnreadMessages.Length == 0)
                return;

            // The latest message by SendingDate gives the title and, when it is the only message,
            // the content. With 3 messages the content shows the count 3 instead. A sender without
            // a name gets a fixed title.
            var last = args.UnreadMessages.OrderBy(x => x.SendingDate).Last();
            var title = string.IsNullOrEmpty(last.SenderName) ? "Czat" : last.SenderName;
            var content = args.UnreadMessages.Length == 1 ? last.Content : $"Nieprzeczytane wiadomości: {args.UnreadMessages.Length}";
            // a tap opens the last message's conversation
            NotificationsHelper.Default?.Build(ProfileId.ToString(), NotificationKind.Chat, title, content)
                .AddAction(b => b.Type(NotificationActionType.Click).Delegate(x => UIManager.Post(null, () => ChatUIManager.Show(last.ConversationId))))
                .Show();
        }
    }
}
