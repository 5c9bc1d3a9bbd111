/*
 * Shows a settlement list model as a list row with counterparty, date and amount columns. Date and
 * amount are formatted into strings here. As an IEntityContainer, it hands entity loading on to
 * the model's own GetModel.
 */
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Data.Entities.Core;
using Allaren.Modules.CashRegisters.Data.Entities;
using Allaren.Modules.CashRegisters.Data.Models;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.CashRegisters.UI.ViewModels
{
    public class SettlementsItemVM : ListItemVM, IEntityContainer<Settlement>
    {
        public SettlementListItemModel Model { get; }

        public override int Id => Model.Id;

        [System.ComponentModel.DisplayName("Nazwa")]
        public override string DisplayName => Model.SettlementWith;

        [UIListColumn(19)]
        [UILayout(0, 0)]
        [System.ComponentModel.DisplayName("Rozrachunek z")]
        [UIStyle(FontProperty = nameof(UIFont.BoldFont))]
        public string SettlementWith => Model.SettlementWith;

        [UIListColumn(25, Alignment = UIAlignment.Right)]
        [UILayout(0, 1, Alignment = UILayoutAlignment.Right)]
        [UIDateTime(UIDateTimeType.Date)]
        [System.ComponentModel.DisplayName("Data")]
        public string Date => Model.Date.ToString("yyyy-MM-dd");

        [UIListColumn(31, Alignment = UIAlignment.Right)]
        [UILayout(1, ColumnSpan = 2, Alignment = UILayoutAlignment.Right)]
        [System.ComponentModel.DisplayName("Kwota")]
        public string Amount => Model.Amount.ToString("0.00") + " " + Model.Currency;


        public SettlementsItemVM(SettlementListItemModel model)
        {
            Model = model;
        }

        /// <summary>
        /// Returns the model's task directly, unlike CashRegisterListItemVM, which wraps its entity
        /// in Task.Run.
        /// </summary>
        public Task<Settlement> GetModel()
        {
            return Model.GetModel();
        }
    }
}
