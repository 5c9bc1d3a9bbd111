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

        public override int Id => Model.Id.Value;
        
        [DisplayName("Nazwa")]
        public override string DisplayName { get; }

        [UIListColumn(1, Size = 20, Alignment = UIAlignment.Left)]
        [DisplayName("Kod towaru")] public string ProductCode { get; set; }

        [UIListColumn(2, Size = 40, Alignment = UIAlignment.Left)]
        [DisplayName("Nazwa towaru")] public string ProductName { get; set; }

        [UIListColumn(3, Size = 20, Alignment = UIAlignment.Left)]
        [DisplayName("Magazyn")] public string WarehouseCode { get; set; }
     
        [UIListColumn(4, Size = 20), UINumeric]
        [DisplayName("Ilość")] public decimal? Qty { get; set; }

        [UIListColumn(5, Size = 20), UINumeric]
        [DisplayName("Przeniesiono")] public decimal? QtyMoved { get; set; }
        
        [UIListColumn(6, Size = 20), UINumeric]
        [DisplayName("Zostało")] public decimal? QtyLeft { get; set; }
    }
}
