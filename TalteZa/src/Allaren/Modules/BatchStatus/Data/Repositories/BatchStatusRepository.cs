using System.Collections.Generic;
using System.Threading.Tasks;
using Allaren.API;
using Allaren.Data.Repositories;

namespace Allaren.Modules.BatchStatus.Data.Repositories
{
    /// <summary>The batch states of an article, read from the server (the profile database keeps no batches).</summary>
    [RepositoryExport(true)]
    public class BatchStatusRepository : IBatchStatusRepository
    {
        public async Task<IList<TowarStanPartiiDTO>> GetList(BatchStatusListArgs args)
        {
            var query = new TowarStanPartiiZapytanieDTO { Towary = new[] { args.ArticleId } };
            return await Task.Run(() => AllarenApi.MagazynTowary.StanyPartii(query)).ConfigureAwait(false);
        }
    }
}
