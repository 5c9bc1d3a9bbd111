/*
 * Wraps a PICDisposition record as one list row: its description becomes the row name, and its
 * product, warehouse and three quantities become columns 1 to 6, each read from Model whenever it
 * is accessed.
 */
using System.ComponentModel;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Production.ProductInspectionCards.UI.ViewModels
{
    public class PICDispositionItemVM : ListItemVM<PICDisposition>
    {
        public PICDispositionItemVM(PICDisposition model)
        {
            Model = model;
        }

        /// <summary>
        /// Uses Model.Id.Value, so a record whose Id has no value throws here instead of yielding
        /// 0.
        /// </summary>
        public override int Id => Model.Id.Value;
        
        [DisplayName("Nazwa")]
        public override string DisplayName => Model.Description;

        [UIListColumn(1, Size = 20, Alignment = UIAlignment.Left)]
        [DisplayName("Kod towaru")] public string ProductCode => Model.ProductCode;

        [UIListColumn(2, Size = 40, Alignment = UIAlignment.Left)]
        [DisplayName("Nazwa towaru")] public string ProductName => Model.ProductName;

        [UIListColumn(3, Size = 20, Alignment = UIAlignment.Left)]
        [DisplayName("Magazyn")] public string WarehouseCode => Model.WarehouseCode;
     
        [UIListColumn(4, Size = 20), UINumeric]
        [DisplayName("Ilość")] public decimal? Qty => Model.Qty;

        [UIListColumn(5, Size = 20), UINumeric]
        [DisplayName("Przeniesiono")] public decimal? QtyMoved => Model.QtyMoved;
        
        [UIListColumn(6, Size = 20), UINumeric]
        [DisplayName("Zostało")] public decimal? QtyLeft => Model.QtyLeft;
    }
}
