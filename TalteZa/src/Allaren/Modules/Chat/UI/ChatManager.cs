/*
 * Sets up the app-wide chat for the current profile and wraps the chat API's conversation calls.
 * TryInitializeChat checks that the app is online, the work mode, the chat permission and the user
 * ID. It rebuilds the shared chat only when the profile's database hash has changed, then
 * registers it for that profile. GetConversation reads VendoAppContext.Chat.Room, so it needs a
 * successful TryInitializeChat first. The API methods run their blocking calls on the thread pool
 * through Task.Run and take members as "Type:number" strings, which Members parses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Allaren.Data;
using Allaren.Modules.Chat.Logic;
using Allaren.Modules.Chat.Logic.VPhone;
using Allaren.Modules.Profiles.Data.Entities;
using Allaren.Modules.Profiles.Logic;
using Allaren.Logic;
using TalteZa.Data.Integration;
using TalteZa.Entities;

namespace Allaren.Modules.Chat.UI
{
    public static class ChatManager
    {
        public static async Task<bool> TryInitializeChat()
        {
            // Returns false without touching the chat when offline, in warehouseman mode or
            // without chat permission.
            if (!VendoUnitOfWork.Instance.IsOnline || ProfileManager.Instance.Profile.WorkMode == TalteZaMode.Warehouseman || !VendoPermissionManager.CanAccessChat)
                return false;

            if (ProfileManager.Instance.Profile?.VendoUserID == null)
                return false;

            // The chat is recreated only when none exists or it belongs to another user database
            // hash; otherwise the existing instance and its loaded conversations are kept.
            if (VendoAppContext.Chat == null || VendoAppContext.Chat.VendoUserDatabaseHash != ProfileManager.Instance.Profile.VendoUserDatabaseHash)
            {
                VendoAppContext.Chat = new Logic.Chat();
                VendoAppContext.Chat.VendoUserDatabaseHash = ProfileManager.Instance.Profile.VendoUserDatabaseHash;
                // Conversations are reloaded into the new instance before it is registered below.
                await VendoAppContext.Chat.ChatDataManager.ReInitializeConversations();
            }
            // Runs on every successful call, even when the chat was kept, so the current profile's
            // hash always ends up mapped to the current chat.
            Logic.Chat.ClearChatsForProfiles();
            Logic.Chat.SetChatForProfile(ProfileManager.Instance.Profile.VendoUserDatabaseHash, VendoAppContext.Chat);

            return true;
        }

        /// <summary>
        /// Resolved anew on each use, so it follows whichever profile is current at call time.
        /// </summary>
        private static Allaren.API.Controllers.PracownicyChatController ChatApi => ProfileManager.Instance.Api.VendoUserContext.PracownicyChat;

        /// <summary>The conversation <paramref name="conversationId"/> with its members as identities of the chat's room.</summary>
        public static Task<ChatConversation> GetConversation(int conversationId)
        {
            return Task.Run(() =>
            {
                // The query is narrowed to this id, and the records are matched on ID again; with
                // no match the result is null rather than an exception.
                var dto = ChatApi.ListaKonwersacje(VendoQueryHelper.GetConversationsQuery(null, new[] { conversationId })).Rekordy.FirstOrDefault(x => x.ID == conversationId);
                return dto == null ? null : new ChatConversation(VendoAppContext.Chat.Room, dto);
            });
        }

        /// <summary>Creates a channel (about the record of <paramref name="dataType"/> and <paramref name="recordId"/>, when given) and returns its id.</summary>
        public static Task<int?> CreateChannel(string title, TypDanychRekordu? dataType, int? recordId, IList<string> memberIds)
        {
            // Kanal = true marks a channel; GetOrCreateDirectChannel creates with Kanal left at
            // its default and only reuses non-channel conversations.
            return Task.Run(() => (int?)ChatApi.DodajKonwersacje(new ChatKonwersacjaNowaDTO
            {
                Kanal = true,
                Tytul = title,
                TypDanych = dataType,
                RekordID = recordId,
                Uczestnicy = Members(memberIds)
            }).ID);
        }

        /// <summary>Sets a channel's title and members; false when another channel has the title.</summary>
        public static Task<bool> EditChannel(int conversationId, string title, IList<string> memberIds)
        {
            return Task.Run(() => ChatApi.EdytujKonwersacje(new ChatKonwersacjaEdycjaDTO { ID = conversationId, Tytul = title, Uczestnicy = Members(memberIds) }));
        }

        /// <summary>Sets the title of a direct conversation (its members stay).</summary>
        public static Task<bool> EditDirectChannel(int conversationId, string title)
        {
            return Task.Run(() => ChatApi.EdytujKonwersacje(new ChatKonwersacjaEdycjaDTO { ID = conversationId, Tytul = title }));
        }

        /// <summary>The direct conversation of exactly these members: the one there is, or a new one with <paramref name="title"/>.</summary>
        public static Task<int?> GetOrCreateDirectChannel(string title, IList<string> memberIds)
        {
            return Task.Run(() =>
            {
                var members = Members(memberIds);
                // Pairs go into a set, so repeated member ids collapse: "A:1", "A:1", "B:2"
                // compare as two members.
                var ids = members.Select(x => (x.Typ, x.ID)).ToHashSet();
                var conversations = VendoApiLazyList.Create(VendoQueryHelper.GetConversationsQuery(), ChatApi.ListaKonwersacje, x => x);
                // SetEquals ignores order and duplicates, so only a conversation with exactly
                // these members matches; channels and conversations without a participant list are
                // skipped.
                var existing = conversations.FirstOrDefault(c => !c.Kanal && c.Uczestnicy != null && ids.SetEquals(c.Uczestnicy.Select(x => (x.Typ, x.ID))));
                // A new conversation is created only when no match was found; either way its ID is
                // returned.
                return (int?)(existing?.ID ?? ChatApi.DodajKonwersacje(new ChatKonwersacjaNowaDTO { Tytul = title, Uczestnicy = members }).ID);
            });
        }

        /// <summary>
        /// Each id is split on ':'; part 0 is parsed as a ConversationMemberType name or number,
        /// part 1 as the int ID, so "2:42" gives type 2 and ID 42. An id with no colon or a
        /// non-numeric second part throws, and any parts after the second are ignored.
        /// </summary>
        private static ChatOdbiorcaWiadomosciDTO[] Members(IEnumerable<string> fullIds)
        {
            return fullIds.Select(x => x.Split(':'))
                .Select(x => new ChatOdbiorcaWiadomosciDTO { Typ = (ConversationMemberType)Enum.Parse(typeof(ConversationMemberType), x[0]), ID = int.Parse(x[1]) })
                .ToArray();
        }
    }
}
