using TalteZa.Entities;

namespace Allaren.Modules.Chat.Logic.VPhone.Identities
{
    /// <summary>
    /// A user (an employee) of the chat; a conversation knows him as a member of the kind <see cref="ConversationMemberType.Person"/>.
    /// </summary>
    public class ChatUserIdentity : IChatIdentity
    {
        public int Id { get; }

        public string FullId => ConversationMemberType.Person + ":" + Id;

        public string Name => DisplayName;

        public string DisplayName { get; }

        public string Department { get; }

        public ChatUserIdentity(int id, string displayName, string department = null)
        {
            Id = id;
            DisplayName = displayName;
            Department = department;
        }

        public bool Contains(int userId) => Id == userId;

        public override string ToString() => DisplayName;
    }
}
