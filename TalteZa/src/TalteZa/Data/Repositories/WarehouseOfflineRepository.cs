/*
 * Supplies the warehouse dictionary from two sources. The offline repository reads the local
 * warehouse table sorted by Code. The online one sends the query from AllarenQueryHelper to the
 * Allaren API through AllarenSynchronizeHelper.ReadApiListSimple and maps the returned DTOs with
 * AllarenMapper.ReadWarehouse. The online repository supports only GetList.
 */
using ELMEVEX.Sql;
using TalteZa.Data.Integration;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using Allaren.Logic;
using PlikObiektuTyp = Allaren.API.DTO.Media.PlikObiektuTyp;
using Allaren.Data.Repositories;
using ELMEVEX.Data.DB;
using TalteZa.Modules.Documents.Logic;
using System.Linq;
using System.Collections.Generic;
using TalteZa.UI.Lists;
using Allaren.API.DTO;
using Allaren.API.DTO.Filter;
using Allaren.API.DTO.Magazyn;
using Allaren.API.DTO.Produkty;
using Allaren.API.DTO.Wspolne;
using TalteZa.Modules.CashRegisters.Controllers;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.Models;
using System;

namespace TalteZa.Data.Repositories
{
    public class WarehouseOfflineRepository : OfflineRepository<Warehouse, WarehouseTable>, IDictionaryRepository<Warehouse>
    {
        public IList<Warehouse> GetList()
        {
            using (var link = this.CreateLink())
            {
                // The list is read in full, ordered by Code, before the link is disposed.
                return link.EntityQuery<Warehouse>().OrderBy(x => x.Code).ToList();
            }
        }       
    }

    public class WarehouseOnlineRepository : Repository<Warehouse>, IDictionaryRepository<Warehouse>
    {
        public IList<Warehouse> GetList()
        {
            var result = new List<Warehouse>();

            MagazynZapytanieDTO query = AllarenQueryHelper.GetWarehouseQuery();
            Func<MagazynZapytanieDTO, ListaDTO<MagazynDTO>> webServiceFunction = (dto) => ProfileManager.Instance.Api.AllarenUserContext.MagazynMagazyny.Magazyny(dto);

            // Each set of DTOs the helper passes to the callback is mapped and appended to result,
            // which is returned after the helper finishes.
            AllarenSynchronizeHelper.ReadApiListSimple(query, webServiceFunction, dtos => { result.AddRange(dtos.Select(AllarenMapper.ReadWarehouse)); });

            return result;
        }

        /// <summary>
        /// Get, Upsert and Delete all throw NotSupportedException, so callers may use only GetList.
        /// </summary>
        public override bool Delete(Warehouse entity)
        {
            throw new NotSupportedException();
        }

        public override Warehouse Get(params object[] key)
        {
            throw new NotSupportedException();
        }

        public override int Upsert(IEnumerable<Warehouse> entities)
        {
            throw new NotSupportedException();
        }
    }
}
