/*
 * Keeps one Chat per profile, keyed by the user database hash, in a static map guarded by a lock.
 * It also decides whether a chat notification may show. Each Chat builds its own data manager and
 * a notifier that shares it, and setting the hash passes it on to the notifier. When the notifier
 * raises Showing, the handler checks the open chat view and the conversation being read. It
 * refreshes the view and drops that conversation's unread messages, then hides a notification
 * whose messages were all in the previous one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Newtonsoft.Json;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Logging;
using Allaren.Modules.Chat.Data.Entities;
using Allaren.Modules.Chat.Data.Exceptions;
using Allaren.Modules.Chat.Data.Models;
using Allaren.Modules.Chat.Data.Repositories;
using Allaren.Modules.Chat.Logic.VPhone;
using Allaren.Modules.Chat.UI.ViewModels;
using Allaren.Modules.Profiles.Logic;
using Allaren.Modules.Profiles.ViewModels;
using Allaren.Utils;
using Allaren.Utils.Core;

namespace Allaren.Modules.Chat.Logic
{
    public class ChatViewStateChangedArgs
    {
        public bool IsOpened { get; set; }
    }

    public class Chat
    {
        /// <summary>
        /// Instances by user database hash; a second SetChatForProfile with the same hash replaces
        /// the first.
        /// </summary>
        private static readonly IDictionary<string, Chat> s_chatInstances =
            new Dictionary<string, Chat>();

        /// <summary>
        /// Every access to s_chatInstances in this class goes through this lock.
        /// </summary>
        private static readonly object s_chatsLocker = new object();

        private string _allarenUserDatabaseHash;

        public ChatDataManager ChatDataManager { get; private set; }
        public ChatNotifier ChatNotifier { get; private set; }
        public bool ForegroundEnabled { get; private set; }
        private ChatRoom _room;
        /// <summary>The chat's users as identities, read when first asked for.</summary>
        public ChatRoom Room => _room ??= new ChatRoom(ProfileManager.Instance.Profile.VendoUserID.Value);
        public string VendoUserDatabaseHash { get => AllarenUserDatabaseHash; set => AllarenUserDatabaseHash = value; }
        public string AllarenUserDatabaseHash
        {
            get => _allarenUserDatabaseHash;
            set
            {
                _allarenUserDatabaseHash = value;
                // Keeps the notifier's copy in step; the constructor's initializer copies the hash
                // while it is still null, so the notifier gets a real value only through this
                // setter.
                ChatNotifier.AllarenUserDatabaseHash = _allarenUserDatabaseHash;
            }
        }
        public Chat()
        {
            ChatDataManager = new ChatDataManager();
            // Built before anything can set the hash, because the hash setter writes to
            // ChatNotifier.
            ChatNotifier = new ChatNotifier
            {
                ChatDataManager= ChatDataManager,
                AllarenUserDatabaseHash = AllarenUserDatabaseHash
            };

            ChatNotifier.Showing += ChatNotifier_Showing;
        }

        public static Chat GetChatForProfile(string allarenUserDatabaseHash)
        {
            lock (s_chatsLocker)
            {
                return s_chatInstances.TryGetValueDefault(allarenUserDatabaseHash);
            }
        }

        public static void SetChatForProfile(string allarenUserDatabaseHash, Chat chat)
        {
            lock (s_chatsLocker)
            {
                s_chatInstances[allarenUserDatabaseHash] = chat;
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
        /// Ids of the unread messages of the previous Showing call, taken after the open
        /// conversation's messages were dropped; null until the first call with messages.
        /// </summary>
        private int[] _recentIds;
        private void ChatNotifier_Showing(object sender, NotificationShowingEventArgs e)
        {
            // Order of checks: no open chat view, a chat of another profile than the current one,
            // or no open conversation each let the notification show; a null message list hides
            // it.
            bool CanShow()
            {
                if (ChatVM.Current == null)
                    return true;
                //Nie pokazuj notyfikacji gdy interesuje nas konwersacja innych uzytkownikow
                if (ProfileManager.Instance.Profile != null && AllarenUserDatabaseHash != ProfileManager.Instance.Profile.AllarenUserDatabaseHash)
                    return true;

                if (ChatVM.Current.Conversation == null)
                    return true;

                if (e.UnreadMessages == null)
                    return false;

                // Usun powiadomienia wiadomosci po ktore wlasnie siegnelismy. Caly blok if i petla są ważne (!!) bo 
                // powiadomienie o udostępnieniu nowej wiadomosci moze doejsc po tym como gdy nowa wiadomosc przyjdzie gdy 
                // juz wejdziemy na chat i zanim fetch wykona sie. Do tego wiadomosici ta jest odczytana na katach i bedziemy dostawac kolejny reminder
                if (e.UnreadMessages?.GroupBy(x => x.ConversationId).Select(x => x.Key).Contains(ChatVM.Current.Conversation.Id) == true)
                {
                    // Refreshes the open conversation so it shows its new messages, then removes
                    // those from the notification; unread in conversations 3 and 8 with 3 open
                    // leaves only those of 8.
                    ChatVM.Current.Refresh();
                    e.UnreadMessages = e.UnreadMessages.Except(e.UnreadMessages.Where(x => x.ConversationId == ChatVM.Current.Conversation.Id)).ToArray();
                }

                if (e.UnreadMessages.Length == 0)
                    return false;

                //Powiadomienie z poprzedniego interwału
                if (_recentIds != null)
                {
                    // Hidden when no id is new: previous ids [5, 7] and now [7] hide it, while now
                    // [7, 9] shows it.
                    if (!e.UnreadMessages.Select(x => x.Id).Except(_recentIds).Any())
                    {
                        return false;
                    }
                }

                return true;
            }
            e.Handled = !CanShow();

            // Stored whether or not the notification shows, so a reminder repeating the same ids
            // stays hidden each interval; a null list keeps the previous ids.
            if (e.UnreadMessages != null)
                _recentIds = e.UnreadMessages.Select(x => x.Id).ToArray();
        }
    }
}
