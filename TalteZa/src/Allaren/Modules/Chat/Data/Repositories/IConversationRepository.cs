/*
 * Conversation storage adding a synchronous list query, an asynchronous fetch of the latest
 * conversation, and marking a conversation read by id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Allaren.Data.Repositories;
using Allaren.Modules.Chat.Data.Entities;
using Allaren.Modules.Chat.Data.Models;

namespace Allaren.Modules.Chat.Data.Repositories
{
    public interface IConversationRepository : IRepository<Conversation>, IRepository
    {
        /// <summary>
        /// Both filters default to null, so callers may pass either, both or none.
        /// </summary>
        IList<ConversationListItemModel> GetList(string searchFilter = null, int[] conversationsIds = null);

        Task<Conversation> GetLatestConversation();

        Task MarkAsRead(int conversationId);
    }
}
