/*
 * Presents one unpaid document of a client as a list row. Number, net value, dates, amount to pay
 * and overdue days are all read straight from the wrapped model. Colours are computed properties
 * named by the style attributes. Every column styled with FontColor, and the row itself through
 * the class attribute, turns to the danger colour once the document is past due. GetModel
 * delegates to the model to fetch the underlying document.
 */
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Styles;
using Allaren.Data.Entities.Core;
using Allaren.Modules.CRM.Clients.Data.Models;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.CRM.Clients.UI.ViewModels
{
    [UIColor(ColorProperty = "FontColor")]
    public class ClientLiabialitiesItemVM : ListItemVM, IEntityContainer<Document>
    {
        public ClientLiabialitiesItemModel Model { get; }
        /// <summary>
        /// The row key is the model's Id, which focus tracking and GetModel rely on.
        /// </summary>
        public override int Id => Model.Id;

        [System.ComponentModel.DisplayName("Nazwa")]
        public override string DisplayName => FullNumber;


        [UIListColumn(0, Size = 90)]
        [UILayout(0, 0, ColumnSizeMode = SizeMode.Fill)]
        [UIStyle(FontProperty = "BoldFont", ColorProperty = "FontColor")]
        [UIFont(FontWeight = UIFontWeight.Bold)]
        [System.ComponentModel.DisplayName("Numer dokumentu")]
        public string FullNumber => Model.FullNumber;

        [UIListColumn(2, Alignment = UIAlignment.Right, Size = 80)]
        [UILayout(0, 1, ColumnSizeMode = SizeMode.Auto, Alignment = UILayoutAlignment.Right)]
        [UIStyle(ColorProperty = "FontColor")]
        [System.ComponentModel.DisplayName("Wartość netto")]
        public string NetCurrency => Model.NetCurrency;

        [UIListColumn(1, Alignment = UIAlignment.Right, Size = 120)]
        [UILayout(1, 0, ColumnSizeMode = SizeMode.Fill)]
        [UIStyle(ColorProperty = "FontColor")]
        [System.ComponentModel.DisplayName("Data")]
        public string Date => $"{Model.Date1:d} ({Model.PaymentDate:d})";

        [UIListColumn(3, Alignment = UIAlignment.Right, Size = 80)]
        [UILayout(1, 1, ColumnSizeMode = SizeMode.Auto, Alignment = UILayoutAlignment.Right)]
        [UIStyle(ColorProperty = "FontColor")]
        [System.ComponentModel.DisplayName("Do zapłaty")]
        public string ToPaid => Model.ToPaid;

        /// <summary>
        /// This value also drives FontColor below, so it controls the colour of the whole row.
        /// </summary>
        [UIListColumn(4, Size = 80)]
        [UILayout(2, 1, ColumnSizeMode = SizeMode.Auto, Alignment = UILayoutAlignment.Right)]
        [UIStyle(ColorProperty = "FontColor")]
        [System.ComponentModel.DisplayName("Dni po terminie")]
        public int OverdueDays => Model.OverdueDays;

        public ClientLiabialitiesItemVM(ClientLiabialitiesItemModel model)
        {
            this.Model = model;
        }

        /// <summary>
        /// The document is fetched by the model, not held by this row.
        /// </summary>
        public Task<Document> GetModel()
        {
            return this.Model.GetModel();
        }

        /// <summary>
        /// Both of these colours always return the secondary text colour, whatever the overdue
        /// state.
        /// </summary>
        public UIColor FullNumberColor => ToPaidColor;

        public UIColor ToPaidColor => UIStyleManager.SecondaryTextColor;

        /// <summary>
        /// Any positive OverdueDays gives the danger colour. Zero or a negative count keeps the
        /// secondary text colour, so a document due today stays plain.
        /// </summary>
        public UIColor FontColor => OverdueDays > 0 ? UIColors.Danger : UIStyleManager.SecondaryTextColor;
    }
}
