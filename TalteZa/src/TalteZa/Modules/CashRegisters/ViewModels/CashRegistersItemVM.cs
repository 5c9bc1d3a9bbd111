/*
 * Shows a CashRegisterListItemModel as a list row. The attributed properties become columns placed
 * by UILayout, and the two colour properties named in UIStyle tint the text from the row's state
 * and type. The explicit IEntityContainer member gives interface callers the lazily loaded
 * CashRegister entity, while Model stays the row.
 */
using System;
using Allaren.API.DTO.Platnosci;
using Allaren.Data;
using Allaren.Entities;
using TalteZa.Entities;
using Allaren.UI.ViewModels;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;

namespace TalteZa.Modules.CashRegisters.ViewModels
{
    public class CashRegistersItemVM : ListItemVM, IEntityContainer<CashRegister>
    {
        /// <summary>
        /// Anulowana takes priority over type, so such rows are grey whatever their type. Otherwise
        /// Wplata rows are dark green and every other type is dark red.
        /// </summary>
        public StyleColor PrimaryTextColor => Model.State == StanPlatnosci.Anulowana ? 
            AppColors.DarkGrey : Model.Type == PlatnosciTyp.Wplata ? AppColors.DarkGreen : AppColors.DarkRed;
        
        public StyleColor SecondaryTextColor => Model.State == StanPlatnosci.Anulowana ?
            AppColors.DarkGrey : Model.Type == PlatnosciTyp.Wplata ? AppColors.DarkGreen : AppColors.DarkRed;

        public CashRegisterListItemModel Model { get; }

        public override int Id => Model.Id;

        public override string DisplayName => Model.Number;

        CashRegister IEntityContainer<CashRegister>.Model => Model.Model;

        #region Kolumny

        [UIListColumn]
        [UILayout(0, 0)]
        [UIStyle(ColorProperty = nameof(PrimaryTextColor), FontProperty = nameof(BoldFont))]
        public string Number => Model.Number;

        [UIListColumn]
        [UILayout(0, 1, HorizontalOptions = LayoutOptions.End)]
        [UIDateTime(UIDateTimeType.Date)]
        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        public string Date => Model.Date.ToString("yyyy-MM-dd");

        [UIListColumn]
        [UILayout(1, ColumnSpan = 3)]
        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        public string Contractor => Model.Contractor;

        [UIListColumn(3)]
        [UILayout(2, ColumnSpan = 3)]
        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        public string Description => Model.Description;

        [UIListColumn]
        [UILayout(3, 0)]
        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        public string PaymentForm => Model.PaymentForm;

        /// <summary>
        /// "F" uses the current culture's default number of decimal digits before the currency code
        /// is appended. For example, 12.5 with EUR gives "12.50 EUR" when that default is two.
        /// </summary>
        [UIListColumn]
        [UILayout(3, 1, HorizontalOptions = LayoutOptions.End)]
        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        public string Amount => Model.Amount.ToString("F") + " " + Model.Currency;

        #endregion Kolumny

        public CashRegistersItemVM(CashRegisterListItemModel model)
        {
            Model = model;            
        }       
    }
}
