/*
 * Repository of chat messages with paged listing for a conversation, unread messages of an
 * employee from an optional date, sending text to conversation members, and marking a message as
 * read.
 */
using System;
using System.Collections.Generic;
using Allaren.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Models.Chat;

namespace TalteZa.Data.Repositories.Chat
{
    /// <summary>
    /// Repozytorium wiadomości
    /// </summary>
    public interface IChatMessageRepository : IRepository<ChatMessage>
    {

        /// <summary>
        /// limit, olderThanId and newerThanId are optional and null by default, so a page can be
        /// bounded by message ids.
        /// </summary>
        IList<MessageListItemModel> GetList(int conversationId, int? limit = null, int? olderThanId = null, int? newerThanId=null);

        IList<ChatMessage> GetUnreadList(int employeeId, DateTime? fromDate = null);

        void Send(ConversationMember[] receivers, string message, int? conversationId);
        void MarkAsRead(int messageId, int conversationId);
    }
}
