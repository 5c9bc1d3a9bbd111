/*
 * A resource row with Name and SerialNumber; Model fetches the Resource by Id on first read and
 * reuses it while non-null.
 */
using Allaren.Data.Repositories;
using Allaren.Entities;
using TalteZa.Data;
using TalteZa.Entities;

namespace TalteZa.Models.Orders
{
	public class ResourceListItemModel : IEntityContainer<Resource>
	{
		#region Fields

		private Resource _model;

		#endregion

		#region Properties

		public Resource Model => _model ?? (_model = UnitOfWork.Instance.ResourceRepository.Get(Id));

		public int Id { get; set; }

		public string Name { get; set; }

		public string SerialNumber { get; set; }

		#endregion
	}
}
