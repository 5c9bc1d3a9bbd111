/*
 * Wraps a RecordInfoModel for lists and forms, exposing its title, data type description and id as
 * columns. The title links to the record through a RecordInfo built from the data type and id.
 */
using System.ComponentModel;
using FenraNix.UI.Annotations;
using Allaren.Data;
using Allaren.UI.EntityUI;
using Vendo.API.DTO;

namespace Allaren.Modules.Documents.UI.ViewModels
{
	public class RecordInfoVM : ELMEVEX.ComponentModel.TreeRelationObject
	{
		public RecordInfoModel Model { get; }

		public RecordInfoVM(RecordInfoModel model)
		{
			this.Model = model;
		}

		[UIListColumn(25, LinkProperty = nameof(DisplayLink))]
		[UILayout(26, ColumnSpan = 2)]
		[DisplayName("Tytuł")]
		public string Display
		{
			get { return this.Model.Display; }
		}
		public IRecordInfo DisplayLink
		{
			get { return new RecordInfo(this.Model.DataType, this.Model.Id); }
		}

		[UIListColumn(30)]
		[UILayout(0,0)]
		[DisplayName("Typ danych rekordu")]
		public string DataType
		{
			// Converts the raw data type to its description for display.
			get { return VendoUnitOfWork.GetDataTypeDescription(this.Model.DataType); }
		}
		[UILayout(0, 1)]
		[UIListColumn(36)]
		[DisplayName("ID rekordu")]
		public int Id
		{
			get { return this.Model.Id; }
		}
	}
}
