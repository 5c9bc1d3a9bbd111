/*
 * Row for an email address; Model loads the EmailAddress by Id on first read and keeps it, so
 * changing Id later does not reload it.
 */
using Allaren.Data.Repositories;
using Allaren.Entities;
using TalteZa.Data;
using TalteZa.Entities;

namespace TalteZa.Models.CRM
{
	public class EmailAddressListItemModel : IEntityContainer<EmailAddress>
	{
		#region Properties

		public EmailAddress Model => _model ?? (_model = UnitOfWork.Instance.EmailAddressRepository.Get(Id));

		public int Id { get; set; }

		public string Address { get; set; }
		#endregion

		#region Fields

		private EmailAddress _model;

		#endregion
	}
}
