/*
 * Wraps one CashRegisterListItemModel as a list row and exposes its fields as formatted, read-only
 * strings that the UI attributes place in list columns and a grid layout. Every display property
 * reads straight from Model, so the row reflects whatever the model holds when it is read. Text
 * color is chosen from the entry's state and type, and GetModel passes a request for the full
 * CashRegister entity through to the model.
 */
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.API.DTO.Platnosci;
using Allaren.Data.Entities.Core;
using Allaren.Modules.CashRegisters.Data.Entities;
using Allaren.Modules.CashRegisters.Data.Models;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.CashRegisters.UI.ViewModels
{
    public class CashRegistersItemVM : ListItemVM, IEntityContainer<CashRegister>
    {
        // Data

        public CashRegisterListItemModel Model { get; }
        public override int Id => Model.Id;


        // Display

        public override string DisplayName => Number;

        public UIColor PrimaryTextColor
        {
            get
            {
                // State Anulowany is checked before type, so an Anulowany entry shows grey
                // whatever its type.
                if (Model.State == StanPlatnosci.Anulowany)
                    return AppColors.DarkGrey;

                // Any type other than Wplaty falls through to red, so only Wplaty entries are
                // green.
                if (Model.Type != PlatnosciTyp.Wplaty)
                    return AppColors.DarkRed;

                return AppColors.DarkGreen;
            }
        }
        /// <summary>
        /// Same rules as PrimaryTextColor, applied to every column except Number.
        /// </summary>
        public UIColor SecondaryTextColor
        {
            get
            {
                if (Model.State == StanPlatnosci.Anulowany)
                    return AppColors.DarkGrey;

                if (Model.Type != PlatnosciTyp.Wplaty)
                    return AppColors.DarkRed;

                return AppColors.DarkGreen;
            }
        }


        [UIListColumn(21, AutoSize = false, Size = 100), UILayout(0, 0), UIStyle(ColorProperty = nameof(PrimaryTextColor), FontProperty = nameof(BoldFont))] public string Number => Model.Number;
        /// <summary>
        /// Formatted as a four-digit year, month and day joined by hyphens, under an invariant
        /// pattern.
        /// </summary>
        [UIListColumn(26, AutoSize = false, Size = 100, Alignment = UIAlignment.Right), UILayout(0, 1, Alignment = UILayoutAlignment.Right), UIDateTime(UIDateTimeType.Date), UIStyle(ColorProperty = nameof(SecondaryTextColor))] public string Date => Model.Date.ToString("yyyy-MM-dd");

        [UIListColumn(32, AutoSize = false, Size = 200), UILayout(1, ColumnSpan = 3), UIStyle(ColorProperty = nameof(SecondaryTextColor))] public string Contractor => Model.Contractor;

        [UIListColumn(3), UILayout(2, ColumnSpan = 3), UIStyle(ColorProperty = nameof(SecondaryTextColor))] public string Description => Model.Description;

        [UIListColumn(46, AutoSize = false, Size = 100), UILayout(3, 0), UIStyle(ColorProperty = nameof(SecondaryTextColor))] public string PaymentForm => Model.PaymentForm;
        /// <summary>
        /// Always two decimals, for example 12.5 with currency X gives "12.50 X"; the decimal
        /// separator follows the current culture.
        /// </summary>
        [UIListColumn(51, AutoSize = false, Size = 100, Alignment = UIAlignment.Right), UILayout(3, 1, Alignment = UILayoutAlignment.Right), UIStyle(ColorProperty = nameof(SecondaryTextColor))] public string Amount => Model.Amount.ToString("0.00") + " " + Model.Currency;


        // Ctor

        public CashRegistersItemVM(CashRegisterListItemModel model)
        {
            Model = model;
        }
        /// <summary>
        /// Delegates to the list model, so the row itself keeps no loaded entity.
        /// </summary>
        public Task<CashRegister> GetModel()
        {
            return Model.GetModel();
        }
    }
}
