/*
 * Turns a cash register list model into one list row, with annotated properties that the UI layer
 * lays out as columns on desktop and as a small grid on mobile. Each value is read live from
 * Model, so the row shows whatever the model currently holds. Text colour comes from state and
 * type together. Cancelled (Anulowany) entries are grey. Other contribution entries are green, and
 * the rest are red. GetModel passes the wrapped entity on to callers through IEntityContainer.
 */
using System;
using System.Threading.Tasks;
using Allaren.Data.Entities.Core;
using Allaren.Framework;
using Allaren.Modules.CashRegisters.Data.Models;
using Allaren.Modules.CashRegisters.UI.Controllers;
using Allaren.UI.EntityUI;
using Allaren.UI.ValueFormatters;
using Allaren.UI.ViewModels;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Design;

namespace Allaren.Modules.CashRegisters.UI.ViewModels
{
    [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
    public class CashRegisterListItemVM : ListItemVM<CashRegisterListItemModel>, IEntityContainer<TalteZa.Entities.CashRegister>
    {
        /// <summary>
        /// State is checked first, so a cancelled contribution is still grey. Type is cast through
        /// int to eCashRegisterType, so the comparison goes by numeric value: any type whose number
        /// differs from Contribution's is red.
        /// </summary>
        public UIColor PrimaryTextColor => Model.State != Allaren.API.DTO.Platnosci.StanPlatnosci.Anulowany ? (eCashRegisterType)(int)Model.Type != eCashRegisterType.Contribution ? AppColors.DarkRed : AppColors.DarkGreen : AppColors.DarkGrey;

        /// <summary>
        /// Uses the same state-then-type rule as PrimaryTextColor. The class-level UIStyle and most
        /// columns point here, while only Number uses PrimaryTextColor.
        /// </summary>
        public UIColor SecondaryTextColor => Model.State != Allaren.API.DTO.Platnosci.StanPlatnosci.Anulowany ? (eCashRegisterType)(int)Model.Type != eCashRegisterType.Contribution ? AppColors.DarkRed : AppColors.DarkGreen : AppColors.DarkGrey;


        public override int Id => Model.Id;

        [System.ComponentModel.DisplayName("Nazwa")]
        public override string DisplayName => Number;

        public string CurrencyCode => Model.Currency;

        [UIListColumn(25, AutoSize = false, Size = 100)]
        [UILayout(0, 0)]
		[System.ComponentModel.DisplayName("Numer")]
        [UIStyle(ColorProperty = nameof(PrimaryTextColor), FontProperty = nameof(UIFont.BoldFont))]
        public string Number => Model.Number;

        #region Mobile

        [UILayout(0, 1, Alignment = UILayoutAlignment.Right)]
        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        [UISupportedOn(UIPlatformKind.Mobile)]
        public string DateMobile => Model.Date.ToString("yyyy-MM-dd");

        #endregion Mobile

        /// <summary>
        /// Except = true hides this column on mobile; there DateMobile shows the same day as text.
        /// </summary>
        [UIListColumn(37, Alignment = UIAlignment.Right, AutoSize = false, Size = 100, Format = "yyyy-MM-dd")]
        [UIDateTime(UIDateTimeType.Date)]
        [System.ComponentModel.DisplayName("Data")]
        [UISupportedOn(UIPlatformKind.Mobile, Except = true)]
        public DateTime Date => Model.Date;

        [UIListColumn(42, AutoSize = false, Size = 200)]
        [UILayout(1, ColumnSpan = 3)]
        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        [System.ComponentModel.DisplayName("Kontrahent")]
        public string Contractor => Model.Contractor;

        [UIListColumn(3)]
        [UILayout(2, ColumnSpan = 3)]
        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        [System.ComponentModel.DisplayName("Opis")]
        public string Description => Model.Description;

        [UIListColumn(58, AutoSize = false, Size = 100)]
        [UILayout(3, 0)]
        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        [System.ComponentModel.DisplayName("Forma płatności")]
        public string PaymentForm => Model.PaymentForm;

        #region Mobile

        [UILayout(3, 1, Alignment = UILayoutAlignment.Right)]
        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        public string AmountMobile => Model.Amount.ToString("0.00") + " " + CurrencyCode;

        #endregion Mobile

        [UIListColumn(68, Alignment = UIAlignment.Right, AutoSize = false, Size = 100)]
        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        [UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = "CurrencyDecimalPlaces")]
        [System.ComponentModel.DisplayName("Kwota")]
        public decimal Amount => Model.Amount;

        public CashRegisterListItemVM(CashRegisterListItemModel model)
        {
            Model = model;
        }

        /// <summary>
        /// Task.Run returns the entity already held by the list model on a pool thread. Nothing is
        /// loaded or copied here.
        /// </summary>
        public Task<TalteZa.Entities.CashRegister> GetModel()
        {
            return Task.Run(() => Model.Model);
        }
    }
}
