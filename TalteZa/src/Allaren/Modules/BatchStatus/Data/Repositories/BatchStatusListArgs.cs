using Allaren.Modules.CRM.Clients.Data.Repositories;

namespace Allaren.Modules.BatchStatus.Data.Repositories
{
    /// <summary>Arguments of the list of an article's batch states (<see cref="IBatchStatusRepository"/>).</summary>
    public class BatchStatusListArgs : ListArgs
    {
        public int ArticleId { get; set; }
    }
}
