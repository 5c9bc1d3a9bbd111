/*
 * Chat notification storage that, beyond the generic repository contracts, asynchronously reads
 * and writes a last-check date.
 */
using System;
using System.Threading.Tasks;
using Allaren.Data.Repositories;
using Allaren.Modules.Chat.Data.Entities;

namespace Allaren.Modules.Chat.Data.Repositories
{
    public interface IChatNotificationInfoRepository : IRepository<ChatNotificationInfo>, IRepository
    {
        Task<DateTime> GetLastCheckDate();

        Task SetLastCheckDate(DateTime date);
    }
}
