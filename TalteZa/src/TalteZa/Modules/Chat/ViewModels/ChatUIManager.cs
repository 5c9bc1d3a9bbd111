/*
 * Decides which chat view to show, and whether to open it or refresh the view already active.
 * Prepare picks the target: a given conversation, a conversations list when more than one
 * conversation is unread, the single unread conversation, or else the latest one.
 * Show(Conversation) refreshes a matching active view instead of opening a second one, and reports
 * any exception through UIManager. Here "opened" means only that the platform's active view model
 * has the given type.
 */
using ELMEVEX.ComponentModel;
using Allaren.UI;
using TalteZa.Data;
using Allaren.Logic;
using System;
using System.Linq;
using TalteZa.Entities;
using TalteZa.Services;
using TalteZa.Data.Repositories.Chat;
using TalteZa.Models.Chat;

namespace TalteZa.Modules.Chat.ViewModels
{
    public class ChatUIManager
    {
        private static ChatDataManager ChatDataManager => AppContext.Chat.ChatDataManager;

        /// <summary>
        /// null cannot convert to int, so this resolves to Show(Conversation) and leaves the choice
        /// to Prepare.
        /// </summary>
        public static void Show()
        {
            Show(null);
        }

        public static void Show(int conversationId)
        {
            // The local is captured so the loading delegate can hand its result to the second
            // delegate. An id with no conversation shows nothing.
            Conversation conversation = null;

            VendoUIManager.ShowProgressWindow(null, "", () =>
            {
                conversation = UnitOfWork.Instance.ConversationRepository.Get(conversationId);
            },
            () =>
            {
                if (conversation != null)
                {
                    Show(conversation);
                }
            });
        }

        public static void Show(Conversation conversation)
        {
            try
            {
                var viewModel = Prepare(conversation);

                // Example: Prepare yields a ChatVM for conversation 7 while the active ChatVM is
                // also on 7, so that view is refreshed and the new one is dropped. When Prepare
                // returns the open view itself, it matches here too and is refreshed.
                if (viewModel is ChatVM && IsChatViewOpened(out var activeChatViewModel)
                    && ((ChatVM)viewModel).Conversation != null && activeChatViewModel.Conversation != null
                    && ((ChatVM)viewModel).Conversation.Id == activeChatViewModel.Conversation.Id)
                {
                    activeChatViewModel.Refresh();
                }
                else if (viewModel is ConversationsVM && IsConversationsViewOpened(out var conversationsViewModel))
                {
                    conversationsViewModel.Refresh();
                }
                else
                {
                    UIManager.ShowView(viewModel);
                }
            }
            catch (Exception ex)
            {
                UIManager.ShowException(null, ex);
            }
        }

        /// <summary>
        /// Returns early only with a conversations list or an already open chat view. Every other
        /// path ends in a new ChatVM.
        /// </summary>
        public static TreeRelationModel Prepare(Conversation conversation)
        {
            Conversation conversationResult = null;

            if (conversation != null)
            {
                conversationResult = conversation;
            }
            else if (ChatDataManager.UnreadMessages == null || ChatDataManager.UnreadMessages.Length == 0)
            {
                conversationResult = UnitOfWork.Instance.ConversationRepository.GetLatestConversation();
            }
            else
            {
                var unreadConversations = ChatDataManager.UnreadConversations;

                // Count() gives int?. When UnreadConversations is null, both comparisons below are
                // false and the code falls through to the latest conversation.
                var countConversaions = unreadConversations?.Count();
                // Example: three conversations with unread messages give a ConversationsVM instead
                // of a single chat.
                if (countConversaions > 1)
                {
                    return new ConversationsVM();
                }
                else if (countConversaions == 1)
                {
                    // An active chat view already on the one unread conversation is returned as
                    // is, so Show refreshes it.
                    if (IsChatViewOpened(out var chatViewOpened))
                    {
                        int chatViewConversationId = chatViewOpened.Conversation.Id;
                        // Each entry's Key is used as a conversation id, and ?? 0 covers a null
                        // sequence.
                        int unreadConversationId = unreadConversations?.First().Key ?? 0;
                        if (chatViewConversationId == unreadConversationId)
                        {
                            return chatViewOpened;
                        }
                    }

                    conversationResult = UnitOfWork.Instance.ConversationRepository.Get(unreadConversations?.First().Key ?? 0);
                }
            }

            // This also catches a null from the repository above, and unread messages whose
            // conversation count is zero.
            if (conversationResult == null)
            {
                conversationResult = UnitOfWork.Instance.ConversationRepository.GetLatestConversation();
            }

            // Conversation may still be null here if there is no latest conversation. Show then
            // opens the view without comparing ids.
            return new ChatVM()
            {
                Conversation = conversationResult
            };
        }

        public static bool IsChatViewOpened()
        {
            return IsChatViewOpened(out ChatVM chatVM);
        }

        public static bool IsChatViewOpened(out ChatVM chatVM)
        {
            return IsViewOpened(out chatVM);
        }

        public static bool IsConversationsViewOpened(out ConversationsVM conversationsVM)
        {
            return IsViewOpened(out conversationsVM);
        }

        /// <summary>
        /// Checks only the active view model, so a view of this type that is open but not active
        /// gives false, as does a null platform.
        /// </summary>
        protected static bool IsViewOpened<TViewType>(out TViewType viewModel) where TViewType : class
        {
            var activeViewModel = AllarenAppPlatform.Current?.ActiveViewModel;

            if (activeViewModel != null)
            {
                if (activeViewModel is TViewType typedViewModel)
                {
                    viewModel = typedViewModel;
                    return true;
                }
            }

            // The class constraint makes default null.
            viewModel = default;
            return false;
        }
    }
}
