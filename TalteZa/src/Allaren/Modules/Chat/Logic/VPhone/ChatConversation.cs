using System.Collections.Generic;
using System.Linq;
using TalteZa.Entities;

namespace Allaren.Modules.Chat.Logic.VPhone
{
    /// <summary>
    /// A conversation as the chat's screens edit it: a channel (a titled conversation of chosen members, maybe about
    /// a record) or a direct one, with its members as identities of <see cref="Chat"/>.
    /// </summary>
    public class ChatConversation
    {
        public int Id { get; }

        public string Title { get; }

        public bool IsChannel { get; }

        public bool IsObjectConnected { get; }

        public IList<IChatIdentity> MemberIdentities { get; }

        public ChatRoom Chat { get; }

        public ChatConversation(ChatRoom chat, ChatKonwersacjaDTO dto)
        {
            Chat = chat;
            Id = dto.ID;
            Title = dto.Tytul;
            IsChannel = dto.Kanal;
            IsObjectConnected = dto.RekordID != null;
            MemberIdentities = (dto.Uczestnicy ?? new ChatKonwersacjaUczestnikDTO[0])
                .Where(x => x.Typ == ConversationMemberType.Person)
                .Select(x => (IChatIdentity)chat.GetIdentity(x.ID))
                .ToList();
        }
    }
}
