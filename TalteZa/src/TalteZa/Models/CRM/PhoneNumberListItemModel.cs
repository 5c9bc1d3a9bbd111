using Allaren.Data.Repositories;
using Allaren.Entities;
using TalteZa.Data;
using TalteZa.Entities;

namespace TalteZa.Models.CRM
{
	public class PhoneNumberListItemModel : IEntityContainer<PhoneNumber>
	{
		#region Fields

		private PhoneNumber _model;

		#endregion

		#region Properties

		public PhoneNumber Model => _model ?? (_model = UnitOfWork.Instance.PhoneNumberRepository.Get(Id));

		public int Id { get; set; }

		public string Number { get; set; }

		/// <summary>The group the number is listed in (the name of its object's group), or null.</summary>
		public string Group { get; set; }
		#endregion
	}
}
