/*
 * Presents one material, tool or product row of a technology operation as list columns read
 * straight from the DTO. Static predicates on the owner's layout type say in which layouts some
 * columns apply.
 */
using System.ComponentModel;
using FenraNix.UI.Annotations;
using Allaren.Modules.Production.Technologies.Data.Repositories;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
    public class TechnologyOperationMaterialItemVM : ListItemVM<TechnologyOperationMaterialItem>
    {
        public TechnologyOperationMaterialItemVM(TechnologyOperationMaterialItem model)
        {
            Model = model;
        }


        [DisplayName("Nazwa")]
        public override string DisplayName => Model.ProductName;

        public override int Id => Model.Id;

        [UIListColumn(18)]
        [DisplayName("Operacja technologiczna")]
        public string OperationName => Model.OperationName;

        /// <summary>
        /// The operation name applies only to the all-columns layout.
        /// </summary>
        public static bool CanUseOperationName(IListLayoutProvider owner) => owner.LayoutType() == ListLayoutType.AllColumns;


        [UIListColumn(23)]
        [DisplayName("Kod magazynu")]
        public string WarehouseCode => Model.WarehouseCode;

        /// <summary>
        /// The warehouse code follows the same rule: it applies only to the all-columns layout.
        /// </summary>
        public static bool CanUseWarehouseCode(IListLayoutProvider owner) => owner.LayoutType() == ListLayoutType.AllColumns;


        [UIListColumn(28)]
        [DisplayName("Kod")]
        public string ProductCode => Model.ProductCode;


        [UIListColumn(32)]
        [DisplayName("Nazwa")]
        public string ProductName => Model.ProductName;

        /// <summary>
        /// The product name applies in every layout except the main-columns-only one.
        /// </summary>
        public static bool CanUseProductName(IListLayoutProvider owner) => owner.LayoutType() != ListLayoutType.OnlyMainColumns;


        [UIListColumn(37)]
        [UINumeric]
        [DisplayName("Ilość")]
        public string Quantity => Model.Quantity;
    }
}
