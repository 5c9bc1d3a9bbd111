/*
 * One row of the document list, read from a DocumentListItemModel. Desktop list columns show the
 * number, both dates, the client and the net and gross values. The properties marked as
 * mobile-only build the compact two-column mobile layout instead. The row's text colours are
 * worked out once, in the constructor, from whether the document is closed and whether dark mode
 * is on. They are not recomputed later, so a change to either needs a new row instance.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Allaren.Data.Entities.Core;
using Allaren.Data.Settings;
using TalteZa.Data.Settings;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Modules.Documents.Data.Models;
using Allaren.UI.ViewModels;
using FenraNix.UI.Annotations;
using FenraNix.UI;
using FenraNix.UI.Styles;

namespace Allaren.Modules.Documents.UI.ViewModels
{
/// <summary>
/// The row's colour is bound to SecondaryTextColor, so it shows whatever Initialize stored there.
/// </summary>
[UIStyle(ColorProperty = nameof(SecondaryTextColor))]
public class DocumentListItemVM : ListItemVM<DocumentListItemModel>, IEntityContainer<Document>
{
    public override int Id => Model.Id;
    
    [DisplayName("Nazwa")]
    public override string DisplayName => FullNumber;

    public UIColor PrimaryTextColor { get; set; }
    public UIColor SecondaryTextColor { get; set; }

    public string CurrencyCode => Model.CurrencyCode;


    [DisplayName("Numer")]
    [UIListColumn(27, Size = 100, AutoSize = false)]
    [UILayout(0, 0)]
    [UIFont(FontProperty = nameof(UIStyleManager.BoldFont))]
    public string FullNumber => Model.FullNumber;


    [UILayout(1, 0)]
    [UISupportedOn(UIPlatformKind.Mobile)]
    public string Date1Mobile => Model.Date1.ToString("dd-MM-yyyy");

    [DisplayName("Data 1")]
    [UIListColumn(37, Size = 70, Alignment = UIAlignment.Center, Format = "dd-MM-yyyy", AutoSize = false)]
    [UISupportedOn(UIPlatformKind.Mobile, Except = true)]
    public DateTime Date1 => Model.Date1;



    [DisplayName("Data 2")]
    [UIListColumn(42, Size = 70, Alignment = UIAlignment.Center, Format = "dd-MM-yyyy", AutoSize = false)]
    [UISupportedOn(UIPlatformKind.Mobile, Except = true)]
    public DateTime Date2 => Model.Date2;


    [DisplayName("Klient")]
    [UIListColumn(47, Size = 200)]
    [UILayout(2, 0, ColumnSpan = 2)]
    public string ClientName => Model.ClientName;



    /// <summary>
    /// Mobile text always has two decimals, whatever the currency decimal-places setting is. For
    /// example, 12.5 with "EUR" becomes "12.50 EUR", and the decimal separator follows the current
    /// culture.
    /// </summary>
    [UILayout(0, 1, Alignment = UILayoutAlignment.End)]
    [UISupportedOn(UIPlatformKind.Mobile)]
    public string NetValueCurrencyMobile => Model.NetValue.ToString("0.00") + " " + Model.CurrencyCode;

    /// <summary>
    /// On desktop, the unit comes from CurrencyCode. The decimal places are looked up by the name
    /// of the currency decimal-places settings key, unlike the fixed "0.00" on mobile.
    /// </summary>
    [DisplayName("Wartość netto")]
    [UIListColumn(57, Size = 90)]
    [UISupportedOn(UIPlatformKind.Mobile, Except = true)]
    [UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(VendoCentralSettingsKeys.CurrencyDecimalPlaces))]
    public decimal NetValue => Model.NetValue;




    [UILayout(1, 1, Alignment = UILayoutAlignment.End)]
    [UISupportedOn(UIPlatformKind.Mobile)]
    public string GrossValueCurrencyMobile => Model.GrossValue.ToString("0.00") + " " + Model.CurrencyCode;

    [DisplayName("Wartość brutto")]
    [UIListColumn(67, Size = 90)]
    [UISupportedOn(UIPlatformKind.Mobile, Except = true)]
    [UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(VendoCentralSettingsKeys.CurrencyDecimalPlaces))]
    public decimal GrossValue => Model.GrossValue;



    #region Constructor / Initialization

    public DocumentListItemVM(DocumentListItemModel model)
    {
        // Model must be assigned before Initialize, because Initialize reads Model.IsClosed.
        Model = model;
        Initialize();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Loads the full Document entity asynchronously through the list model, which fulfils
    /// IEntityContainer&lt;Document&gt;.
    /// </summary>
    public Task<Document> GetModel()
    {
        return Model.GetModel();
    }

    #endregion
    #region Object Type Helpers

    public override string ToString()
    {
        return FullNumber;
    }

    #endregion
    #region Private methods

    /// <summary>
    /// Closed documents use the standard style-manager colours. Open ones are indigo, with the
    /// light variant in dark mode. These are plain auto-properties, so no change notification is
    /// raised.
    /// </summary>
    private void Initialize()
    {
        PrimaryTextColor = Model.IsClosed
                                 ? UIStyleManager.PrimaryTextColor
                                 : CentralSettingsManager.IsDarkMode
                                     ? AppColors.LightIndigo
                                     : AppColors.Indigo;


        SecondaryTextColor = Model.IsClosed
                                 ? UIStyleManager.SecondaryTextColor
                                 : CentralSettingsManager.IsDarkMode
                                     ? AppColors.LightIndigo
                                     : AppColors.Indigo;
    }

    #endregion
}
}
