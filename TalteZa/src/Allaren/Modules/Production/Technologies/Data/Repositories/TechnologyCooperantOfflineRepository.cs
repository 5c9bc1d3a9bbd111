/*
 * Builds the cooperant list of one technology from its operations, with no table of its own. Each
 * cooperation operation that has a default cooperant yields one row, in operation order, holding
 * the cooperant's id and client name and the operation's name.
 */
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data.DB;
using Vendo.API.DTO.Produkcja;
using Allaren.Data.Repositories;
using Allaren.Modules.Production.Technologies.Data.Entities;
using TalteZa.Data;

namespace Allaren.Modules.Production.Technologies.Data.Repositories
{
    /// <summary>
    /// The cooperants of a technology in the profile database: the default cooperants (clients) of its cooperation operations.
    /// </summary>
    [RepositoryExport(false)]
    public class TechnologyCooperantOfflineRepository : ITechnologyCooperantRepository
    {
        public IList<TechnologyOperationCooperant> GetList(int technologyId)
        {
            using (var link = DbManager.CreateLink())
            {
                // The query selects by technology; keeping only cooperation operations with a
                // cooperant and sorting by Lp happen in memory. Each row runs its own scalar query
                // for the client name, so the final ToList must stay inside the using while the
                // link is open. A cooperant used by two operations appears twice.
                return link.EntityQuery<TechnologyOperation>().Where(x => x.TechnologiaID == technologyId).ToList()
                    .Where(x => x.TypOperacji == KKWNodType.Kooperacja && x.DomyslnyKooperantID != null)
                    .OrderBy(x => x.Lp)
                    .Select(x => new TechnologyOperationCooperant
                    {
                        Id = x.DomyslnyKooperantID,
                        KooperantNazwa = link.ExecuteScalar<string>("SELECT name FROM tb_client WHERE id = {0}", x.DomyslnyKooperantID.Value),
                        OperacjaNazwa = x.Nazwa,
                    }).ToList();
            }
        }

        /// <summary>
        /// The non-generic IRepository Get always returns null here.
        /// </summary>
        object IRepository.Get(params object[] key) => null;
    }
}
