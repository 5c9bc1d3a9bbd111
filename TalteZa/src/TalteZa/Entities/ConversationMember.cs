/*
 * Links a member, identified by Id and Type, to a conversation and keeps that member's last read
 * message id.
 */
using System;
using ELMEVEX;

namespace TalteZa.Entities
{
    public class ConversationMember
    {
        public int Id { get; set; }
        public int ConversationId { get; set; }
        public int? LastReadMessageId { get; set; }
        public ConversationMemberType Type { get; set; }
    }
}
