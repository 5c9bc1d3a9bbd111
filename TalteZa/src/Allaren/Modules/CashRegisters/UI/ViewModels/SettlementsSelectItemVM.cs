/*
 * Wraps a Settlement entity for a selection list. Its Id and SettlementWith are passed to
 * DisplayVM as identity and label. The due date, issue date, value and amount still outstanding
 * are shown as preformatted strings in a two-row, two-column layout.
 */
using Allaren.Modules.CashRegisters.Data.Entities;
using Allaren.UI.ViewModels;
using FenraNix.UI.Annotations;

namespace Allaren.Modules.CashRegisters.UI.ViewModels
{
    public class SettlementsSelectItemVM : DisplayVM
    {
        public Settlement Model { get; }

        /// <summary>
        /// The settlement must not be null, because its Id and SettlementWith are read in the base
        /// call before the body runs.
        /// </summary>
        public SettlementsSelectItemVM(Settlement settlement)
            : base(settlement.Id, settlement.SettlementWith)
        {
            Model = settlement;
        }


        #region Format

        public bool DisplayCanRead => false;

        [UIListColumn(19)]
        [UILayout(1, Column = 0)]
        [System.ComponentModel.DisplayName("Termin płatności")]
        public string PaymentDate => Model.PaymentDate.ToString("yyyy-MM-dd");

        [UIListColumn(24)]
        [UILayout(1, Column = 1, Alignment = UILayoutAlignment.Right)]
        public string IssueDate => Model.IssueDate.ToString("yyyy-MM-dd");

        [UIListColumn(28)]
        [UILayout(2, Column = 0)]
        public string Worth => Model.Worth.ToString("0.00") + " " + Model.Currency;

        /// <summary>
        /// Amount still to settle, with its currency; for example, 40 with PLN shows as "40.00
        /// PLN".
        /// </summary>
        [UIListColumn(32)]
        [UILayout(2, Column = 1, Alignment = UILayoutAlignment.Right)]
        [System.ComponentModel.DisplayName("Pozostaje do rozliczenia")]
        public string Remained => Model.Remained.ToString("0.00") + " " + Model.Currency;

        #endregion
    }
}
