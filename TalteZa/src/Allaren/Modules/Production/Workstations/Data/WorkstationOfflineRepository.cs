/*
 * Serves technology workstations from the local database through the workstation repository
 * contract, wrapping the base Get and Delete in completed tasks. List loads every operation and
 * every workstation row into memory and filters them there. It then copies each operation's name
 * and sequence number onto its workstations and sorts by that number, then by code. The link is
 * disposed when List returns.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ELMEVEX.Data.DB;
using Allaren.Data.Repositories;
using Allaren.Modules.Production.Technologies.Data.Entities;
using Allaren.Modules.Production.Workstations.Data.Entities;
using TalteZa.Data.Repositories;

namespace Allaren.Modules.Production.Workstations.Data
{
    /// <summary>
    /// The workstations of the technologies' operations in the profile database (tb_technology_workstation), with their
    /// operations' names and places in the sequence (offline; <see cref="WorkstationRepository"/> reads them from the API).
    /// </summary>
    [RepositoryExport(false)]
    public class WorkstationOfflineRepository : OfflineRepository<TechnologyWorkstation, TechnologyWorkstationTable>, IWorkstationRepository
    {
        Task<TechnologyWorkstation> IWorkstationRepository.Get(object key) => Task.FromResult(Get(key));

        public IList<TechnologyWorkstationListItem> List(WorkstationListArgs listArgs)
        {
            using (var link = CreateLink())
            {
                // When any int keys are given, they take precedence: only rows whose StanowiskoID
                // is among them are kept, and the technology, operation and search filters are
                // ignored. Keys that are not ints are dropped.
                var keys = listArgs.Filter?.Keys?.OfType<int>().ToList();
                // Operations are keyed by Id, with a null Id counting as 0; ToDictionary throws if
                // two operations share a key.
                var operations = link.EntityQuery<TechnologyOperation>().ToList().ToDictionary(x => x.Id.GetValueOrDefault());
                // The search matches case-insensitively anywhere in Code + " " + Name; for
                // example, code "A1" and name "Lathe" match the search "1 la".
                var workstations = link.EntityQuery<TechnologyWorkstationListItem>().ToList()
                    .Where(x => keys?.Count > 0
                        ? x.StanowiskoID != null && keys.Contains(x.StanowiskoID.Value)
                        : (listArgs.TechnologyId == null || x.TechnologiaID == listArgs.TechnologyId)
                          && (listArgs.TechnologyOperationId == null || x.OperacjaID == listArgs.TechnologyOperationId)
                          && (string.IsNullOrWhiteSpace(listArgs.SearchFilter) || (x.Code + " " + x.Name).IndexOf(listArgs.SearchFilter, System.StringComparison.OrdinalIgnoreCase) >= 0))
                    .ToList();
                foreach (var workstation in workstations)
                {
                    // A workstation with no operation, or with an operation that is not in the
                    // table, keeps a null OperacjaNazwa and OperacjaLp.
                    if (workstation.OperacjaID != null && operations.TryGetValue(workstation.OperacjaID.Value, out var operation))
                    {
                        workstation.OperacjaNazwa = operation.Nazwa;
                        workstation.OperacjaLp = operation.Lp;
                    }
                }
                // Under the default comparer a null OperacjaLp sorts before any number, so rows
                // without an operation come first.
                return workstations.OrderBy(x => x.OperacjaLp).ThenBy(x => x.Code).ToList();
            }
        }

        Task<bool> IWorkstationRepository.Delete(TechnologyWorkstation entity) => Task.FromResult(Delete(entity));
    }
}
