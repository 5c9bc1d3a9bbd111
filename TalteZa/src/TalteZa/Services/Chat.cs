/*
 * Per-profile chat: each Chat builds a ChatService, a ChatDataManager fed by that service, and a
 * ChatNotifier fed by the data manager. A static registry, guarded by one lock, maps profile ids
 * to Chat instances. SubscriberId must be set before StartService. A static handler turns
 * active-view changes into ChatViewStateChanged events. The Showing handler drops messages of the
 * conversation already open on screen and cancels notifications that would repeat the last one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX;
using TalteZa.Models.Chat;
using TalteZa.Modules.Chat;
using TalteZa.Modules.Chat.ViewModels;
using Xamarin.Forms;

namespace TalteZa.Services
{
    public class ChatViewStateChangedArgs
    {
        public bool IsOpened { get; set; }
    }

    /// <summary>
    /// Manager for chat
    /// </summary>
    public class Chat
    {
        static ELMEVEX.UI.XamForms.App.XamApplication s_currentApplication;
        /// <summary>
        /// Raised with a null sender, because it comes from a static handler shared by all
        /// instances.
        /// </summary>
        internal static event EventHandler<ChatViewStateChangedArgs> ChatViewStateChanged;

        /// <summary>
        /// Keyed by profile id, and read or written only by the three static methods, each under
        /// s_chatsLocker.
        /// </summary>
        private static readonly IDictionary<long, Chat> s_chatInstances = new Dictionary<long, Chat>();
        private static readonly object s_chatsLocker = new object();

        #region Instance
        /// <summary>
        /// Gets chat data manager
        /// </summary>
        public ChatDataManager ChatDataManager { get; private set; }

        /// <summary>
        /// Gets chat notifier
        /// </summary>
        public ChatNotifier ChatNotifier { get; private set; }

        /// <summary>
        /// Gets chat service
        /// </summary>
        public ChatService ChatService { get; private set; }

        /// <summary>
        /// Gets whether foreground is enabled or not
        /// </summary>
        public bool ForegroundEnabled { get; private set; }

        private int? _subscriberId = null;

        public int? SubscriberId
        {
            get => _subscriberId;
            set
            {
                _subscriberId = value;
            }
        }

        private long _profileId;

        public long ProfileId
        {
            get => _profileId;
            set
            {
                _profileId = value;
                // The notifier keeps its own copy, so ProfileId must be set through this property
                // for notifications to carry the right profile.
                this.ChatNotifier.ProfileId = this.ProfileId;
            }
        }
        #endregion

        #region Constructor/Destructor
        public Chat()
        {
            this.ChatService = new ChatService();
            // The order matters, because each component subscribes to the previous one in its
            // setter. The notifier starts with ProfileId 0 until the property is set.
            this.ChatDataManager = new ChatDataManager()
            {
                ChatService = this.ChatService,
            };

            this.ChatNotifier = new ChatNotifier()
            {
                ChatDataManager = this.ChatDataManager,
                ProfileId = this.ProfileId
            };
            this.ChatNotifier.Showing += ChatNotifier_Showing;

            if (Xamarin.Forms.Application.Current != null)
            {
                // Removing before adding keeps the static handler attached only once, however many
                // instances are built. Without a running Forms application it is not attached at
                // all.
                VendoAppPlatform.Current.ActiveViewChanged -= Chat_ActiveViewChanged;
                VendoAppPlatform.Current.ActiveViewChanged += Chat_ActiveViewChanged;
            }
        }
        #endregion

        #region Methods
        public static Chat GetChatForProfile(long profileId)
        {
            lock (s_chatsLocker)
            {
                return s_chatInstances.TryGetValueDefault(profileId, null);
            }
        }

        public static void SetChatForProfile(long profileId, Chat chat)
        {
            lock (s_chatsLocker)
            {
                // Replaces any chat already registered for the profile.
                s_chatInstances[profileId] = chat;
            }
        }

        public static void ClearChatsForProfiles()
        {
            lock (s_chatsLocker)
            {
                s_chatInstances.Clear();
            }
        }

        /// <summary>
        /// Starts chat service
        /// </summary>
        public void StartService()
        {
            // Subscribe must run before Start, and ChatService.Start throws as well when there is
            // no subscriber.
            if (!this.SubscriberId.HasValue)
            {
                throw new Exception("No subscriber ID");
            }

            this.ChatService.Subscribe(this.SubscriberId.Value);
            this.ChatService.Start();
        }

        /// <summary>
        /// Stops chat service
        /// </summary>
        public void StopService()
        {
            this.ChatService.Stop();
        }
        #endregion

        #region Events
        private static void Chat_ActiveViewChanged(object sender, EventArgs e)
        {
            ChatViewStateChanged?.Invoke(null, new ChatViewStateChangedArgs()
            {
                IsOpened = ChatUIManager.IsChatViewOpened()
            });
        }
        #endregion

        /// <summary>
        /// Ids of the messages the last Showing event carried, recorded whether or not that
        /// notification was shown.
        /// </summary>
        private int[] _recentIds = null;
        private void ChatNotifier_Showing(object sender, NotificationShowingEventArgs e)
        {
            bool CanShow()
            {
                // With no chat view open, nothing on screen covers these messages, so the
                // notification is shown.
                if (!ChatUIManager.IsChatViewOpened(out ChatVM chat))
                    return true;

                // An open chat view of another active profile does not cover this profile's
                // messages.
                if (Allaren.Logic.ProfileManager.Instance.Profile != null && ProfileId != Allaren.Logic.ProfileManager.Instance.Profile.Id)
                {
                    return true;
                }

                if (chat.Conversation == null)
                    return true;

                if (e.UnreadMessages == null)
                    return false;

                // Messages of the open conversation are already visible, so the view is refreshed
                // and those messages are removed from the notification.
                if (e.UnreadMessages?.GroupBy(x => x.ConversationId).Select(x => x.Key).Contains(chat.Conversation.Id) ?? false)
                {
                    chat.Refresh();

                    e.UnreadMessages = e.UnreadMessages.Except(e.UnreadMessages.Where(x => x.ConversationId == chat.Conversation.Id)).ToArray();
                }

                if (e.UnreadMessages.Length == 0)
                    return false;

                if (_recentIds != null)
                {
                    // Suppresses when every remaining id was in the previous event. For example,
                    // after {1,2}, a new {1,2} is suppressed and {1,2,3} is shown.
                    if (!e.UnreadMessages.Select(x => x.Id).Except(_recentIds).Any())
                    {
                        return false;
                    }
                }

                return true;
            }

            // Handled true cancels the notifier's notification. The ids recorded are those left
            // after the open conversation's messages were dropped.
            e.Handled = !(CanShow());
            _recentIds = e.UnreadMessages.Select(x => x.Id)
                .ToArray();
        }
    }
}
