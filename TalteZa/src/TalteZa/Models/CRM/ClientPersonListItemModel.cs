/*
 * A client person row with contact fields and lazy loading of the full ClientPerson from its
 * repository.
 */
using Allaren.Data.Repositories;
using Allaren.Entities;
using TalteZa.Data;
using TalteZa.Entities;

namespace TalteZa.Models.CRM
{
	public class ClientPersonListItemModel : IEntityContainer<ClientPerson>
	{
		#region Properties

		public ClientPerson Model => _model ?? (_model = UnitOfWork.Instance.ClientPersonRepository.Get(Id));

		public int Id { get; set; }

		public string Forename { get; set; }

		public string Surname { get; set; }

		public string EmailAddress { get; set; }

		public string PhoneNumber { get; set; }

		/// <summary>
		/// Each pair holds a ClientId and an optional ECLientPositionId; the array itself is null
		/// until assigned.
		/// </summary>
		public (int ClientId, int? ECLientPositionId)[] ClientsConnections { get; set; }
		#endregion

		#region Fields

		private ClientPerson _model;

		#endregion
	}
}
