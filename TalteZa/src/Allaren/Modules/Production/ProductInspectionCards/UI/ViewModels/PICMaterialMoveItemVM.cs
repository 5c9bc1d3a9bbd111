/*
 * Wraps a PICMaterialMove record as one list row: its description becomes the row name, and the
 * operation sequence, component, warehouse and four quantities (from execution, planned, issued,
 * ordered) are getters that read Model directly, so the row always shows the record's current
 * values.
 */
using System.ComponentModel;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Production.ProductInspectionCards.UI.ViewModels
{
    public class PICMaterialMoveItemVM : ListItemVM<PICMaterialMove>
    {
        public PICMaterialMoveItemVM(PICMaterialMove model)
        {
            Model = model;
        }

        /// <summary>
        /// GetValueOrDefault returns 0 when the record has no Id, so a move without one still gives
        /// a key instead of throwing.
        /// </summary>
        public override int Id => Model.Id.GetValueOrDefault();
        
        [DisplayName("Nazwa")]
        public override string DisplayName => Model.Description;

        [UIListColumn(1, Size = 20, Alignment = UIAlignment.Right)]
        [DisplayName("Lp operacji")] public int? Seq => Model.Seq;

        [UIListColumn(1, Size = 40, Alignment = UIAlignment.Left)]
        [DisplayName("Kod towaru")] public string ComponentCode => Model.ComponentCode;

        [UIListColumn(2, Size = 80, Alignment = UIAlignment.Left)]
        [DisplayName("Nazwa towaru")] public string ComponentName => Model.ComponentName;

        [UIListColumn(3, Size = 40, Alignment = UIAlignment.Left)]
        [DisplayName("Kod magazynu")] public string WarehouseCode => Model.WarehouseCode;

        /// <summary>
        /// The quantity columns are nullable decimals passed through unchanged, so a missing value
        /// reaches the list as null and not as 0.
        /// </summary>
        [UIListColumn(4, Size = 40, Alignment = UIAlignment.Right), UINumeric]
        [DisplayName("Z wykonania")] public decimal? QtyFromExecution => Model.QtyFromExecution;

        [UIListColumn(5, Size = 40, Alignment = UIAlignment.Right), UINumeric]
        [DisplayName("Planowane")] public decimal? QtyPlanned => Model.QtyPlanned;

        [UIListColumn(6, Size = 40, Alignment = UIAlignment.Right), UINumeric]
        [DisplayName("Wydano")] public decimal? QtyIssued => Model.QtyIssued;

        [UIListColumn(6, Size = 40, Alignment = UIAlignment.Right), UINumeric]
        [DisplayName("Zamówiono")] public decimal? QtyOrdered => Model.QtyOrdered;
    }
}
