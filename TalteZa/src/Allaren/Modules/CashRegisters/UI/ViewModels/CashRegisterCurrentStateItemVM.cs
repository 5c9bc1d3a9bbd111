using System.ComponentModel;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Modules.CashRegisters.Data.Models;
using Allaren.UI;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.CashRegisters.UI.ViewModels
{
    /// <summary>
    /// Element listy aktualnego stanu kasy.
    /// </summary>
    public class CashRegisterCurrentStateItemVM : ListItemVM
    {
        #region Properties

        /// <summary>
        /// Dane pokazywane w wierszu.
        /// </summary>
        public CashRegisterCurrentStateModel Model { get; }

        /// <summary>
        /// PaymentForm
        /// </summary>
        [UIListColumn(13)]
        [UILayout(0, 0)]
        [DisplayName("Forma płatności")]
        public string PaymentForm => Model.PaymentForm;

        /// <summary>
        /// State
        /// </summary>
        [UIListColumn(18, Alignment = UIAlignment.Center)]
        [UILayout(0, 1, Alignment = UILayoutAlignment.Center)]
        [DisplayName("Stan")]
        public string State => Model.Sate.ToString("0.00") + " " + Model.Currency;

        #endregion

        #region Construction

        /// <summary>
        /// Tworzy nowy obiekt.
        /// </summary>
        /// <param name="model">Dane pokazywane w wierszu.</param>
        public CashRegisterCurrentStateItemVM(CashRegisterCurrentStateModel model)
        {
            Model = model;
        }

        #endregion

        public override int Id { get; }

        [DisplayName("Nazwa")]
        public override string DisplayName { get; }
    }
}
