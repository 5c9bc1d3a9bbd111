/*
 * Reads and writes event employees through the remote CRMZdarzenia controller of the current
 * profile rather than a local table. List and GetEmployee build a PodzdarzeniaZapytanieDTO and map
 * the returned Rekordy with VendoMapper. Upsert picks the add or update call per entity by whether
 * it has an Id. Delete identifies the record by event and employee instead of by Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Sql;
using Vendo.API.Controllers.VendoUser.CRM;
using Vendo.API.DTO;
using Vendo.API.DTO.CRM;
using Vendo.API.DTO.CRM.Filters;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using TalteZa.Models.CRM;
using TalteZa.Modules.CRM.Events.ViewModels;
using Allaren.Logic;

namespace TalteZa.Data.Repositories.CRM
{
    public class EventEmployeeOnlineRepository : Repository<EventEmployee>, IEventEmployeeRepository
    {
        public IList<EventEmployeeListItemModel> List(int eventId)
        {
            var ctrl = ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia;
            var query = new PodzdarzeniaZapytanieDTO();
            // Only the event filter is set, so every employee record of that event is returned.
            query.ZdarzeniaID = new int[] {eventId}; 

            return ctrl.Podzdarzenia(query).Rekordy.Select(VendoMapper.ReadEventEmployeeListItemModel).ToList();
        }
        
        public EventEmployee GetEmployee(int eventId, int employeeId)
        {
            var ctrl = ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia;
            var query = new PodzdarzeniaZapytanieDTO();
            query.ZdarzeniaID = new int[] {eventId};
            query.PracownicyID = new int[] {employeeId};
            
            // Both the event and employee filters are set. When no record comes back an exception
            // is thrown instead of returning null, and only the first record is mapped if several
            // come back.
            var employment = ctrl.Podzdarzenia(query).Rekordy.FirstOrDefault();
            if (employment == null)
            {
                throw new Exception("Nie znaleziono rekordu");
            }
            
            return VendoMapper.ReadEventEmployee(employment);
        }
        
        public override int Upsert(IEnumerable<EventEmployee> entities)
        {
            foreach (var entity in entities)
            {
                if (entity.Id.HasValue == false)
                {
                    ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.DodajPodzdarzenie(VendoMapper.CreateEventEmployee(entity));
                }
                else
                {
                    ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.AktualizujPodzdarzenie(VendoMapper.UpdateEventEmployee(entity));
                }
            }

            // The count is the number of entities passed in, since each one is sent with exactly
            // one call.
            return entities.Count();
        }
        
        public override bool Delete(EventEmployee entity)
        {
            try
            {
                // Any exception is caught and reported as false, whether it is this one for a
                // missing EmployeeId or a failure inside UsunPodzdarzenie.
                if (entity.EmployeeId.HasValue == false)
                {
                    throw new InvalidOperationException("Podzdarzenie nie ma ustawionego pracownika");
                }

                ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia
                    .UsunPodzdarzenie(entity.EventId, entity.EmployeeId.Value);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public override EventEmployee Get(params object[] key)
        {
            throw new NotImplementedException();
        }

    }
}
