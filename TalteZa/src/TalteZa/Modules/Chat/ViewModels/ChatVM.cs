/*
 * Shows one conversation's messages as HTML and sends new ones to its members. Setting
 * Conversation drops the cached message source, and reading Messages rebuilds it, marking a saved
 * conversation as read each time. Send posts the text, swaps a not-yet-saved conversation (Id 0)
 * for the stored one found by its members, then calls Refresh, which clears the cache and raises
 * property change so Content is read again. Current holds the instance constructed last.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Models.Chat;
using TalteZa.Modules.Chat.Controllers;
using TalteZa.UI.Attributes;
using TalteZa.UI.ViewModels;

namespace TalteZa.Modules.Chat.ViewModels
{
    /// <summary>
    /// The chat view of one conversation: its messages as HTML (<see cref="ChatHtmlSource{TItemModel}"/>) and the message to send.
    /// </summary>
    [UIController(typeof(ChatController))]
    [UINavigationMenu(nameof(Send))]
    public class ChatVM : TalteZaVM, IRefreshableViewModel
    {
        private Conversation m_conversation;
        /// <summary>
        /// Cached message source, null until Messages is read; the Conversation setter and Refresh
        /// null it so the next read builds a fresh one.
        /// </summary>
        private ChatHtmlSource<MessageListItemModel> m_messages;

        /// <summary>The chat view created last (the one the app shows).</summary>
        public static ChatVM Current { get; private set; }

        [UIBrowsable(false)]
        public Conversation Conversation
        {
            get { return m_conversation; }
            set { m_conversation = value; m_messages = null; }
        }

        /// <summary>
        /// Returns the cache, or null when there is no conversation, or else builds a source and
        /// stores it.
        /// </summary>
        [UIBrowsable(false)]
        public ChatHtmlSource<MessageListItemModel> Messages => m_messages ?? (Conversation == null ? null : (m_messages = CreateMessages()));

        [UILayout(0), UILabel(Show = false), SimpleWebView]
        public string Content => Messages?.Content;

        [UILayout(1), DisplayName("Wiadomość")]
        public string Message { get; set; }

        public ChatVM()
        {
            Current = this;
        }

        [UIIcon(typeof(AppIcons), nameof(AppIcons.Ok)), DisplayName("Wyślij")]
        public void Send()
        {
            // Whitespace-only text is not sent.
            if (Conversation == null || string.IsNullOrWhiteSpace(Message))
                return;
            // A conversation id of 0 is passed as null, so only the member list goes to the
            // repository.
            UnitOfWork.Instance.ChatMessageRepository.Send(Conversation.Members, Message, Conversation.Id == 0 ? (int?)null : Conversation.Id);
            // If no stored conversation matches the member ids, the unsaved one stays and the view
            // keeps showing an empty list.
            if (Conversation.Id == 0) // the first message made the conversation of its members
                Conversation = ChatController.FindConversatioByMembers(Conversation.Members.Select(x => x.Id).ToArray()) ?? Conversation;
            Message = null;
            Refresh();
        }

        public void Refresh()
        {
            m_messages = null;
            CallPropertyChanged();
        }

        private ChatHtmlSource<MessageListItemModel> CreateMessages()
        {
            // Runs on every rebuild, so each Refresh marks the conversation read again.
            if (Conversation.Id != 0)
                UnitOfWork.Instance.ConversationRepository.MarkAsRead(Conversation.Id);
            // The loader ignores its argument and reads Conversation when it runs, giving an empty
            // list for an unsaved conversation.
            var source = new ChatHtmlSource<MessageListItemModel>(x => Conversation.Id == 0 ? new List<MessageListItemModel>() : UnitOfWork.Instance.ChatMessageRepository.GetList(Conversation.Id),
                x => new MessageListItemVM(x));
            // Content changes are surfaced as a Content property change so the bound web view
            // redraws.
            source.ContentChanged += (s, e) => CallPropertyChanged(nameof(Content));
            return source;
        }

        public override string ToString()
        {
            return Conversation?.Name ?? "Chat";
        }
    }
}
