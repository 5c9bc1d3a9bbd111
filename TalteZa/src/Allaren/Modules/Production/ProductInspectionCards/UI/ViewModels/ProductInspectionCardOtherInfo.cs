/*
 * Shows two further fields of a ProductInspectionCard. The Id is read-only and shows 0 while the
 * card has no Id. The Name field edits Model.ProductName directly.
 */
using System.ComponentModel;
using FenraNix.UI.Annotations;
using Allaren.Data;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;
using Allaren.UI;
using Allaren.UI.Attributes;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Production.ProductInspectionCards.UI.ViewModels
{
    public class ProductInspectionCardOtherInfo : VendoBaseVMWithSettings
    {
        public ProductInspectionCard Model { get; }

        [DisplayName("Id")]
        [UILayout(17)]
        public int Id => Model.Id.GetValueOrDefault();

        /// <summary>
        /// Labelled as a name, but bound to the card's ProductName.
        /// </summary>
        [DisplayName("Nazwa")]
        [UILayout(100, 0, ColumnSpan = 2)]
        public string Name
        {
            get => Model.ProductName;
            set => Model.ProductName = value;
        }

        public ProductInspectionCardOtherInfo(ProductInspectionCard model)
        {
            Model = model;
        }
    }
}
