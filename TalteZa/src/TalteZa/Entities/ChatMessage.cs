/*
 * Holds one chat message: its conversation, its sender, when it was sent and its text.
 */
using System;
using ELMEVEX;

namespace TalteZa.Entities
{
    public class ChatMessage
    {
        public int Id { get; set; }
        public int ConversationId { get; set; }
        public int SenderId { get; set; }
        public DateTime SendingDate { get; set; }
        public string Content { get; set; }
    }
}
