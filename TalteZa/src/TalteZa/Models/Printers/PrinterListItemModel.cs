/*
 * A printer row whose Model comes from Allaren.Data.CentralUnitOfWork rather than
 * UnitOfWork.Instance, cached after the first non-null lookup.
 */
using Allaren.Data;
using Allaren.Data.Repositories;
using Allaren.Entities;
using TalteZa.Entities;

namespace TalteZa.Models.Printers
{
	public class PrinterListItemModel : IEntityContainer<Printer>
	{
		#region Fields

		private Printer _model;

		#endregion

		#region Properties

		public Printer Model => _model ?? (_model = Allaren.Data.CentralUnitOfWork.PrinterRepository.Get(Id));

		public int Id { get; set; }

		public string Name { get; set; }

		#endregion
	}
}
