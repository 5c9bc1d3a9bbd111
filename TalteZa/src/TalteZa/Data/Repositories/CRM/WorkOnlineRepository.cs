/*
 * Records and reads employee work time through the Vendo API for the current profile's user,
 * linking each entry to an object by data type and ID. StartWork and StopWork skip the remote call
 * for example profiles, GetCurrentWork and List read entries back, and Upsert adds them. All user
 * identity and API access comes from the shared ProfileManager instance.
 */
using System.Linq;
using Vendo.API.DTO;
using Vendo.API.DTO.Pracownicy;
using Allaren.Data.Integration;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using Allaren.Logic;

namespace TalteZa.Data.Repositories.CRM
{
	public class WorkOnlineRepository : Allaren.Data.Repositories.Repository<Work>, IWorkRepository
	{
		public void StartWork(TypDanychRekordu dataType, int id)
		{
			// VendoUserID.Value is read before the example check, so a profile without a user ID
			// throws here even when no call would be made.
			PracaNowaDTO work = new PracaNowaDTO
			{
			    PracownikID = ProfileManager.Instance.Profile.VendoUserID.Value,
				ObiektPowiazanyDataType = (int)dataType,
				ObiektPowiazanyID = id
			};

			if (!ProfileManager.Instance.Profile.IsExample)
				ProfileManager.Instance.Api.VendoUserContext.PracownicyCzasozliczarka.RozpocznijPrace(work);
		}

		public void StopWork()
		{
			if (!ProfileManager.Instance.Profile.IsExample)
				ProfileManager.Instance.Api.VendoUserContext.PracownicyCzasozliczarka.ZakonczPrace(ProfileManager.Instance.Profile.VendoUserID.Value);
		}

		public TIDDTO GetCurrentWork()
		{
			// Asks only for current entries linked to client companies, so active work on other
			// data types gives null; a missing user ID is sent as 0.
			PracaDTO currentWork = ProfileManager.Instance.Api.VendoUserContext.PracownicyCzasozliczarka.Lista(new PracaZapytanieDTO()
			{
				PracownicyID = new[] { ProfileManager.Instance.Profile.VendoUserID.GetValueOrDefault() },
				TylkoAktualne = true,
				ObiektPowiazanyDataTyp = TypDanychRekordu.FirmyKlienci
			}).Rekordy.FirstOrDefault();

			if (currentWork != null && currentWork.ObiektPowiazanyDataType.HasValue && currentWork.ObiektPowiazanyID.HasValue)
			{
				return new TIDDTO() { DataType = (TypDanychRekordu)currentWork.ObiektPowiazanyDataType.Value, ID = currentWork.ObiektPowiazanyID.Value };
			}

			return null;
		}

		public System.Collections.Generic.IList<Work> List(TypDanychRekordu connectedObjectType, int[] connectedObjectsIds, Allaren.Modules.CRM.Events.Data.Models.WorkListFilter filter)
		{
			// A null filter or EmployeeId applies no employee restriction; a null ids array keeps
			// every record, otherwise only records whose linked ID is listed.
			return ProfileManager.Instance.Api.VendoUserContext.PracownicyCzasozliczarka.Lista(new PracaZapytanieDTO()
			{
				PracownicyID = filter?.EmployeeId != null ? new[] { filter.EmployeeId.Value } : null,
				ObiektPowiazanyDataTyp = connectedObjectType
			}).Rekordy
				.Where(x => connectedObjectsIds == null || (x.ObiektPowiazanyID.HasValue && connectedObjectsIds.Contains(x.ObiektPowiazanyID.Value)))
				.Select(x => new Work { ConnectedObjectDataType = x.ObiektPowiazanyDataType.GetValueOrDefault(), ConnectedObjectID = x.ObiektPowiazanyID.GetValueOrDefault() })
				.ToList();
		}

		public override int Upsert(System.Collections.Generic.IEnumerable<Work> entities)
		{
			foreach (var entity in entities)
				ProfileManager.Instance.Api.VendoUserContext.PracownicyCzasozliczarka.Dodaj(VendoMapper.CreateWork(entity));
			// Count enumerates entities again, so a lazy sequence is iterated twice.
			return entities.Count();
		}
	}
}
