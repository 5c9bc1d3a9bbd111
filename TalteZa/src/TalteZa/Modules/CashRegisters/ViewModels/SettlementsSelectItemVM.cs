/*
 * Wraps an already built Settlement for the selection list. The DisplayVM base gets the
 * settlement's Id and SettlementWith, and four columns on two grid rows show its dates and
 * amounts.
 */
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using TalteZa.Entities;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.CashRegisters.ViewModels
{
    public class SettlementsSelectItemVM : DisplayVM
    {
        public Settlement Model { get; }

        public SettlementsSelectItemVM(Settlement settlement) : base(settlement.Id, settlement.SettlementWith)
        {
            Model = settlement;
        }

        public bool DisplayCanRead => false;

        [UIListColumn]
        [UILayout(1, Column = 0)] 
        public string PaymentDate => Model.PaymentDate.ToString("yyyy-MM-dd");
        
        [UIListColumn]
        [UILayout(1, Column = 1, HorizontalOptions = LayoutOptions.End)] 
        public string IssueDate => Model.IssueDate.ToString("yyyy-MM-dd");
        
        [UIListColumn]
        [UILayout(2, Column = 0)] 
        public string Worth => Model.Worth.ToString("F") + " " + Model.Currency;

        /// <summary>
        /// Shares a row with Worth, is right-aligned, and is formatted the same way with the
        /// settlement's currency code.
        /// </summary>
        [UIListColumn]
        [UILayout(2, Column = 1, HorizontalOptions = LayoutOptions.End)] 
        public string Remained => Model.Remained.ToString("F") + " " + Model.Currency;


    }
}
