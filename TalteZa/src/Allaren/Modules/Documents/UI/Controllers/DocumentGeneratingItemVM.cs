using System.ComponentModel;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Styles;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Documents.UI.Controllers
{
    /// <summary>
    /// A position of the source document in the generating list (<see cref="DocumentGeneratingListVM"/>): the quantity to take
    /// onto the generated record, at first the position's own.
    /// </summary>
    public class DocumentGeneratingItemVM : ListItemVM<DocumentPositionListItemModel>
    {
        public DocumentGeneratingItemVM(DocumentPositionListItemModel model) : base(model)
        {
            Quantity = model.Quantity;
        }

        public override int Id => Model.Id;

        public override string DisplayName => Name;

        [DisplayName("Nazwa")]
        [UIListColumn(41, Size = 200, AutoSize = false)]
        [UILayout(0, 0)]
        [UIStyle(FontProperty = nameof(UIStyleManager.BoldFont))]
        public string Name => Model.Name;

        [DisplayName("Ilość")]
        [UIListColumn(58, Size = 80, Alignment = UIAlignment.Center, AutoSize = false)]
        [UILayout(1, 0)]
        public decimal Quantity { get; set; }

        [DisplayName("Cena netto")]
        [UIListColumn(66, Size = 90, Alignment = UIAlignment.Center, AutoSize = false)]
        [UILayout(1, 1)]
        public decimal NetPrice => Model.NetPrice;
    }
}
