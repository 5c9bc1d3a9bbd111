/*
 * Fetches client groups live from the Vendo API instead of a local store, using the query built by
 * VendoQueryHelper and the API's group-list method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data.DB;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using Allaren.Logic;

namespace TalteZa.Data.Repositories.CRM
{
	public class ClientGroupOnlineRepository : Allaren.Data.Repositories.Repository<ClientGroup>, IDictionaryRepository<ClientGroup>
	{
		public IList<ClientGroup> GetList() 
		{
			List<ClientGroup> result = new List<ClientGroup>();

			var query = VendoQueryHelper.GetClientGroupQuery();
			var serviceCaller = new Func<Vendo.API.DTO.CRM.KlientGrupaZapytanieDTO, Vendo.API.DTO.ListaDTO<Vendo.API.DTO.CRM.KlientGrupaDTO>>(dto => ProfileManager.Instance.Api.VendoUserContext.CRMKlienci.Grupy(dto));

			// The helper runs the delegate with the query and passes the DTOs it receives to the
			// callback, which maps each one and appends it to result.
			VendoSynchronizeHelper.ReadApiListSimple(query, serviceCaller, dtos => result.AddRange(dtos.Select(VendoMapper.ReadClientGroup)));

			return result;
		}
	}
}
