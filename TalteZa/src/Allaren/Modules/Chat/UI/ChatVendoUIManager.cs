/*
 * Decides which chat view to open and shows it. Prepare initializes the chat, then returns either
 * a conversation list or a ChatVM for a given, unread or latest conversation. Show refreshes a
 * matching view that is already open instead of opening a second dialog. Show also reports any
 * failure through VendoUIManager.ShowException.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Allaren.Data;
using Allaren.Modules.Chat.Data.Entities;
using Allaren.Modules.Chat.Data.Repositories;
using Allaren.Modules.Chat.Logic;
using Allaren.Modules.Chat.UI.ViewModels;
using Allaren.UI;

namespace Allaren.Modules.Chat.UI
{
    public class ChatVendoUIManager
    {
        internal static ChatVM ActiveChatView { get; set; }
        private static ChatDataManager ChatDataManager => VendoAppContext.Chat.ChatDataManager;
        public static async Task Show()
        {
            await Show(null);
        }
        public static async Task Show(Conversation conversation)
        {
            try
            {
                var chatControl = await Prepare(conversation);
                // When the prepared view shows the same conversation id as the open ChatVM,
                // including the case where Prepare returned ChatVM.Current itself, the open view
                // is refreshed and no dialog is opened.
                if (chatControl is ChatVM chatVm && ChatVM.Current is ChatVM currentChatVm &&
                    chatVm.Conversation != null && currentChatVm.Conversation != null &&
                    chatVm.Conversation.Id == currentChatVm.Conversation.Id)
                {
                    currentChatVm.Refresh();
                    return;
                }
                else if (chatControl is ConversationsVM && ConversationsVM.Current != null)
                {
                    // Any open conversation list is refreshed instead of opening another.
                    ConversationsVM.Current.Refresh();
                    return;
                }

                await VendoUIManager.ShowDialogAsync<object>(chatControl);
            }
            catch (Exception ex)
            {
                // Exceptions, including a failed initialization thrown by Prepare, are shown to
                // the user rather than rethrown.
                VendoUIManager.ShowException(null, ex);
            }
        }
        public static async Task<object> Prepare(Conversation conversation, bool forceConversationsList = false)
        {
            // Throws when TryInitializeChat returns false; Show catches this.
            if (!await ChatManager.TryInitializeChat())
                throw new Exception("Nie można zainicjalizować");

            if (forceConversationsList)
                return new ConversationsVM();

            Conversation conversationToSet = null;

            // An explicitly passed conversation wins; with no unread messages, the latest
            // conversation is opened.
            if (conversation != null)
                conversationToSet = conversation;
            else if (ChatDataManager.UnreadMessages == null || ChatDataManager.UnreadMessages.Length == 0)
                conversationToSet = await VendoUnitOfWork.Instance.GetRepository<IConversationRepository>().GetLatestConversation();
            else
            {
                // More than one unread conversation opens the list; a null UnreadConversations
                // makes both counts null, so neither comparison holds.
                if (ChatDataManager.UnreadConversations?.Count() > 1)
                    return new ConversationsVM();

                if (ChatDataManager.UnreadConversations?.Count() == 1)
                {
                    // With exactly one unread conversation that is already open, the current view
                    // is returned, which Show then refreshes.
                    if (ChatVM.Current != null && ChatVM.Current.Conversation.Id == ChatDataManager.UnreadConversations?.First().Key)
                        return ChatVM.Current;

                    conversationToSet = await Task.Run(() => VendoUnitOfWork.Instance.GetRepository<IConversationRepository>()
                        .Get(ChatDataManager.UnreadConversations?.First().Key));
                }
            }

            // Fallback when unread messages exist but no single unread conversation was resolved,
            // or the repository lookup returned null.
            if (conversationToSet == null)
                conversationToSet = await VendoUnitOfWork.Instance.GetRepository<IConversationRepository>().GetLatestConversation();

            return new ChatVM { Conversation = conversationToSet };
        }
    }
}
