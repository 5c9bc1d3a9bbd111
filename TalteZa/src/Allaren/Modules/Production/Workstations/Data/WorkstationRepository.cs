/*
 * Workstations attached to technology operations, read and written through the
 * ProdukcjaTechnologie API. Get fetches one station by id, and GetListBase builds a query through
 * WorkstationsQueryBuilder and hands it to VendoApiLazyList together with the list call and
 * WorkstationModelMapper.ReadItem, which turns each DTO into a list item. UpsertCore updates an
 * entity that already exists in Vendo and adds a new one otherwise, storing the returned ID. The
 * blocking API calls run inside Task.Run with ConfigureAwait(false). WorkstationListArgs carries
 * the technology and operation ids that narrow the list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Vendo.API;
using Vendo.API.DTO.Produkcja;
using Allaren.Data.Entities.Core;
using Allaren.Data.Mapping;
using Allaren.Data.Repositories;
using Allaren.Modules.CRM.Clients.Data.Repositories;
using Allaren.Modules.Production.Workstations.Data.Entities;

namespace Allaren.Modules.Production.Workstations.Data
{
    [RepositoryExport(true)]
    public class WorkstationRepository : ListRepository<TechnologyWorkstation, TechnologyWorkstationListItem, WorkstationListArgs>, IWorkstationRepository
    {
        public override async Task<TechnologyWorkstation> Get(object key)
        {
            // The key must be a boxed int or the cast throws; it becomes a one-element station
            // filter for the list endpoint.
            var stanowiskoOperacjiZapytanieDTO = new StanowiskoOperacjiZapytanieDTO
                                                 {
                                                     StanowiskoID = new[] { (int)key }
                                                 };
            // Only the first returned record is mapped.
            return WorkstationModelMapper.ReadItem((await Task.Run(() => AllarenApi.ProdukcjaTechnologie.StanowiskaLista(stanowiskoOperacjiZapytanieDTO)).ConfigureAwait(false)).Rekordy.FirstOrDefault());
        }

        /// <summary>
        /// Typed public entry point; it passes the arguments straight to GetListBase.
        /// </summary>
        public IList<TechnologyWorkstationListItem> List(WorkstationListArgs listArgs)
        {
            return GetListBase(listArgs);
        }

        protected override IList<TechnologyWorkstationListItem> GetListBase(ListArgs args)
        {
            // args must be a WorkstationListArgs: any other ListArgs makes this null, and reading
            // TechnologyId below then throws.
            var workstationListArgs = args as WorkstationListArgs;

            // The query is built once here. The lambda performs each API call with its request id,
            // ReadItem maps each record, and only the property names mapped for the list item are
            // requested.
            return VendoApiLazyList.Create(WorkstationsQueryBuilder.GetWorkstationsListQuery(args.SearchFilter, args.Filter, workstationListArgs.TechnologyId, workstationListArgs.TechnologyOperationId, args.GetMappedPropertiesNamesForQuery<TechnologyWorkstationListItem>()),
                                           (dto, requestId) => AllarenApi.ProdukcjaTechnologie.StanowiskaLista(dto, requestId),
                                           WorkstationModelMapper.ReadItem);
        }

        public override async Task UpsertCore(TechnologyWorkstation entity)
        {
            // An entity already in Vendo is updated; otherwise it is added to its operation and
            // the server's new ID is written back to entity.Id.
            if (entity.IsInVendo())
            {
                var stanowiskoOperacjiAktualizacjaDTO = WorkstationModelMapper.Update(entity);
                await Task.Run(() => AllarenApi.ProdukcjaTechnologie.AktualizujStanowisko(stanowiskoOperacjiAktualizacjaDTO)).ConfigureAwait(false);
            }
            else
            {
                var stanowiskoOperacjiNoweDTO = WorkstationModelMapper.Create(entity);
                entity.Id = (await Task.Run(() => AllarenApi.ProdukcjaTechnologie.DodajStanowiskoDoOperacji(stanowiskoOperacjiNoweDTO)).ConfigureAwait(false)).ID;
            }
        }

        public override async Task<bool> Delete(TechnologyWorkstation entity)
        {
            // The removal request carries the station and operation ids built by Update, and the
            // method returns true whenever the call does not throw.
            var stanowiskoOperacjiAktualizacjaDTO = WorkstationModelMapper.Update(entity);
            await Task.Run(() => AllarenApi.ProdukcjaTechnologie.UsunStanowisko(stanowiskoOperacjiAktualizacjaDTO)).ConfigureAwait(false);
            return true;
        }
    }

    public class WorkstationListArgs : ListArgs
    {
        /// <summary>
        /// Both ids default to null, which leaves the list unfiltered by technology or operation.
        /// </summary>
        public WorkstationListArgs(int? technologyId = null, int? technologyOperationId = null)
        {
            TechnologyId = technologyId;
            TechnologyOperationId = technologyOperationId;
        }

        public int? TechnologyId { get; set; }

        public int? TechnologyOperationId { get; set; }
    }

    public static class WorkstationModelMapper
    {
        /// <summary>
        /// Copies DTO fields onto a new list item one to one; for example, LiczbaPracownikow
        /// becomes PersonelCount.
        /// </summary>
        public static TechnologyWorkstationListItem ReadItem(StanowiskoOperacjiDTO dto)
        {
            return new TechnologyWorkstationListItem()
            {
                Id = dto.ID,
                Name = dto.StanowiskoNazwa,
                OperacjaNazwa = dto.OperacjaNazwa,
                Code = dto.StanowiskoKod,
                Efficiency = dto.Wydajnosc,
                Tpz = dto.Tpz,
                OperacjaLp = dto.OperacjaLp,
                PersonelCount = dto.LiczbaPracownikow,
                OperacjaID = dto.OperacjaID
            };
        }

        /// <summary>
        /// Each of the three ids is cast to int, so all of them must hold a value when a new
        /// station link is created.
        /// </summary>
        public static StanowiskoOperacjiNoweDTO Create(TechnologyWorkstation entity)
        {
            return new StanowiskoOperacjiNoweDTO
            {
                StanowiskoID = (int)entity.StanowiskoID,
                TechnologiaID = (int)entity.TechnologiaID,
                OperacjaTechnologicznaID = (int)entity.OperacjaID
            };
        }

        public static StanowiskoOperacjiAktualizacjaDTO Update(TechnologyWorkstation entity)
        {
            return new StanowiskoOperacjiAktualizacjaDTO
            {
                StanowiskoID = (int)entity.StanowiskoID,
                OperacjaTechnologicznaID = (int)entity.OperacjaID
            };
        }

        /// <summary>
        /// Carries only the record's own Id.
        /// </summary>
        public static StanowiskoOperacjiAktualizacjaDTO Delete(TechnologyWorkstation entity)
        {
            return new StanowiskoOperacjiAktualizacjaDTO
            {
                ID = (int)entity.Id
            };
        }
    }

    public static class WorkstationsQueryBuilder
    {
        public static StanowiskoOperacjiZapytanieDTO GetWorkstationsListQuery(string searchFilter, Allaren.Data.Filters.IFilter filter, int? technologyId, int? technologyOperationId, string[] selectedDtoProperties)
        {
            var query = new StanowiskoOperacjiZapytanieDTO();
            // Integer keys of the filter are taken as station ids; a null filter, null keys or no
            // int keys give nothing here and lead to the else branch.
            var warehouseIds = filter?.Keys?.OfType<int>()?.ToArray();
            if (warehouseIds?.Length > 0)
            {
                // Explicit station ids replace every other criterion: with keys {5, 7} the query
                // is just StanowiskoID = [5, 7], technology, operation and search text are
                // ignored, and ZwracanePola keeps the fresh DTO's default instead of
                // selectedDtoProperties.
                query = new StanowiskoOperacjiZapytanieDTO()
                {
                    StanowiskoID = warehouseIds,
                    ZwracanePola = query.ZwracanePola
                };
            }
            else
            {
                // Each present id becomes a one-element array, so technologyId 12 gives [12]; a
                // null id leaves that filter null.
                query.TechnologiaID = technologyId != null ? new[] { technologyId.Value } : null;
                query.OperacjaTechnologicznaID = technologyOperationId != null ? new[] { technologyOperationId.Value } : null;
                query.FiltrUniwersalny = searchFilter;

                // A null property list keeps the DTO's default set of returned fields.
                if (selectedDtoProperties != null)
                    query.ZwracanePola = selectedDtoProperties;
            }

            return query;
        }
    }
}
