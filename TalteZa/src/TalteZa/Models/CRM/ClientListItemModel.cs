/*
 * A client list row with code, name, Nip and address parts, plus lazy access to the full Client.
 */
using Allaren.Data.Repositories;
using Allaren.Entities;
using TalteZa.Data;
using TalteZa.Entities;

namespace TalteZa.Models.CRM
{
	public class ClientListItemModel : IEntityContainer<Client>
	{
		#region Properties

		/// <summary>
		/// The first read fetches the Client by Id and caches it; a null result is not cached, so
		/// later reads query again, and changing Id after caching does not reload.
		/// </summary>
		public Client Model => _model ?? (_model = UnitOfWork.Instance.ClientRepository.Get(Id));

		public int Id { get; set; }

		public string Code { get; set; }

		public string Name { get; set; }

		public string Nip { get; set; }

		public string AddressCity { get; set; }

		public string AddressStreet { get; set; }

		public string AddressBuildingNumber { get; set; }

		public string AddressApartmentNumber { get; set; }

		#endregion

		#region Fields

		private Client _model;

		#endregion
	}
}
