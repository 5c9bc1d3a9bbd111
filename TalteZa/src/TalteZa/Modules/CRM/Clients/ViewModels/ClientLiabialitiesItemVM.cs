/*
 * Wraps one client liabilities item model as a list row and exposes its values as display strings
 * for the list and its layout. Every property reads straight from the wrapped model, so the row
 * shows whatever the model holds when it is read. The document behind the item is exposed through
 * the entity container interface.
 */
using System.ComponentModel;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Vendo.Entities;
using TalteZa.Entities;
using TalteZa.Models.CRM;
using TalteZa.UI.Attributes;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.CRM.Clients.ViewModels
{
	public class ClientLiabialitiesItemVM : ListItemVM, IEntityContainer<Document>
    {
        public ClientLiabialitiesItemModel Model { get; }


        #region Model

        /// <summary>
        /// Explicit implementation, so the public Model property still returns the item model while
        /// code using the container interface gets the Document that the item model carries.
        /// </summary>
        Document IEntityContainer<Document>.Model => Model.Model;

        #endregion


        #region ListItemVM

        public override int Id
        {
            get
            {
                return Model.Id;
            }
        }

        /// <summary>
        /// The row's display name is the same text as the document number column.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return FullNumber;
            }
        }

        #endregion


        #region Properties

        /// <summary>
        /// UIListColumn sets the order of the list columns (0 to 3), while UILayout places each
        /// value in a two-by-two grid: number and net value on the first row, date and amount to
        /// pay on the second.
        /// </summary>
        [DisplayName("Numer dokumentu")]
        [UIListColumn(0)]
        [UILayout(0, 0, ColumnSizeMode = SizeMode.FitToWithHeader)]
        [UIStyle(FontProperty = "BoldFont")]
        public string FullNumber
        {
            get
            {
                return Model.FullNumber;
            }
        }

        [DisplayName("Wartość netto")]
        [UIListColumn(2)]
        [UILayout(0, 1, ColumnSizeMode = SizeMode.Auto, HorizontalOptions = LayoutOptions.End)]
        [UIStyle(Color = "@secondary-text")]
        public string NetCurrency
        {
            get
            {
                return Model.NetCurrency;
            }
        }

        [DisplayName("Data")]
        [UIListColumn(1)]
        [UILayout(1, 0, ColumnSizeMode = SizeMode.FitToWithHeader)]
        [UIStyle(Color = "@secondary-text")]
        public string Date
        {
            get
            {
                // Shows the first date followed by the payment date in parentheses, both in the
                // current culture's short date pattern ("d").
                return Model.Date1.ToString("d") + " (" + Model.PaymentDate.ToString("d") + ")";
            }
        }

        [DisplayName("Do zapłaty")]
        [UIListColumn(3)]
        [UILayout(1, 1, ColumnSizeMode = SizeMode.Auto, HorizontalOptions = LayoutOptions.End)]
        [UIStyle(Color = "@secondary-text")]
        public string ToPaid
        {
            get
            {
                return Model.ToPaid;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The model is stored without a check, so a null model fails on the first property read
        /// rather than here.
        /// </summary>
        public ClientLiabialitiesItemVM(ClientLiabialitiesItemModel model)
        {
            Model = model;
        }

        #endregion

    }
}
