/*
 * Repository of conversations with a list query by optional search text and conversation ids, the
 * latest conversation, and marking a whole conversation as read.
 */
using Allaren.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Models.Chat;
using System.Collections.Generic;

namespace TalteZa.Data.Repositories.Chat
{            
    /// <summary>
    /// Repozytorium konwersacji
    /// </summary>
    public interface IConversationRepository : IRepository<Conversation>
    {


        IList<ConversationListItemModel> GetList(string searchFilter = null, int[] conversationsIds = null);

         Conversation GetLatestConversation();

        void MarkAsRead(int conversationId);
    }
}
