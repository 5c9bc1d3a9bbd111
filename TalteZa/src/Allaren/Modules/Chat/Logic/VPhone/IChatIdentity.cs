namespace Allaren.Modules.Chat.Logic.VPhone
{
    /// <summary>
    /// One who can take part in a conversation of the chat (<see cref="ChatRoom"/>).
    /// </summary>
    public interface IChatIdentity
    {
        /// <summary>The identity's id across the kinds of identities (a conversation member's kind and id).</summary>
        string FullId { get; }

        string Name { get; }

        /// <summary>Whether the user of <paramref name="userId"/> is this identity or belongs to it.</summary>
        bool Contains(int userId);
    }
}
