/*
 * One position row of a document, read from a DocumentPositionListItemModel. The desktop columns
 * are grouped by Group. The mobile-only properties arrange the ordinal, code, name, price,
 * quantity and values in a three-row layout. The constructor also keeps the owning Document and
 * then runs Initialize, which sets the quantity visibility flag. Prices and quantities take their
 * units from the model's currency and unit codes.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using Allaren.Data.Entities.Core;
using Allaren.Data.Settings;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Modules.Documents.Data.Models;
using Allaren.Modules.Logistics.Data.Models;
using Allaren.UI.ViewModels;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Styles;


namespace Allaren.Modules.Documents.UI.ViewModels
{
[UIStyle(Color = "@secondary-text")]
public class DocumentPositionListItemVM : ListItemVM<DocumentPositionListItemModel>, IEntityContainer<DocumentPosition>
{
    public string CurrencyCode => Model.CurrencyCode;
    public string UnitCode => Model.UnitCode;

    private Document Document { get; }


    public override int Id => Model.Id;

    [DisplayName("Nazwa")]
    public override string DisplayName => Name;


    /// <summary>
    /// GroupIndex 0 makes Group the list's first grouping level.
    /// </summary>
    [UIListColumn(25, GroupIndex = 0)]
    [DisplayName("Grupa")]
    public string Group => Model.Group;


    [DisplayName("Lp")]
    [UIListColumn(30, Size = 25, AutoSize = false, Alignment = UIAlignment.Center)]
    [UILayout(0, 0, ColumnSize = 30, ColumnSizeMode = SizeMode.Percentage, Alignment = UILayoutAlignment.End)]
    [UIStyle(FontProperty = nameof(UIStyleManager.BoldFont))]
    public string Lp
    {
        // A subindex adds a dotted suffix: Index 3 with Subindex 2 gives "3.2", and Index 3
        // without one gives "3".
        get
        {
            if (Model.Subindex != null)
                return $"{Model.Index}.{Model.Subindex.Value}";

            return Model.Index.ToString();
        }
    }


    [DisplayName("Kod towaru")]
    [UIListColumn(36, Size = 90, AutoSize = false)]
    [UILayout(1, 1, ColumnSizeMode = SizeMode.Auto)]
    public string ArticleCode => Model.ArticleCode;

    [DisplayName("Nazwa")]
    [UIListColumn(41, Size = 200, AutoSize = false)]
    [UILayout(0, 1, ColumnSpan = 2)]
    [UIStyle(FontProperty = nameof(UIStyleManager.BoldFont))]
    public string Name => Model.Name;




    /// <summary>
    /// Always two decimals, so 4.5 with "EUR" gives "4.50 EUR".
    /// </summary>
    [UILayout(1, 2, ColumnSizeMode = SizeMode.Fill, Alignment = UILayoutAlignment.End)]
    [UIStyle(Color = "@secondary-text")]
    [UISupportedOn(UIPlatformKind.Mobile)]
    public string NetPriceMobile => Model.NetPrice.ToString("0.00") + " " + Model.CurrencyCode;

    [UILayout(2, 1, ColumnSizeMode = SizeMode.Auto)]
    [UIStyle(Color = "@secondary-text")]
    [UISupportedOn(UIPlatformKind.Mobile)]
    public string QuantityMobile => $"{Model.Quantity} {Model.UnitCode}";


    /// <summary>
    /// Forwards QuantityCanRead, so the mobile quantity follows the same flag.
    /// </summary>
    public bool QuantityMobileCanRead => QuantityCanRead;

    [DisplayName("Ilość")]
    [UIListColumn(58, Size = 80, Alignment = UIAlignment.Center, AutoSize = false)]
    [UIStyle(Color = "@secondary-text")]
    [UISupportedOn(UIPlatformKind.Mobile, Except = true)]
    [UINumeric(UnitProperty = nameof(UnitCode), DecimalPlacesProperty = nameof(VendoCentralSettingsKeys.UnitDecimalPlaces))]
    public decimal Quantity => Model.Quantity;
    public bool QuantityCanRead { get; private set; }


    /// <summary>
    /// Decimal places are taken from the unit decimal-places settings key, not the currency key.
    /// </summary>
    [DisplayName("Cena netto")]
    [UIListColumn(66, Size = 90, Alignment = UIAlignment.Center, AutoSize = false)]
    [UIStyle(Color = "@secondary-text")]
    [UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(VendoCentralSettingsKeys.UnitDecimalPlaces))]
    public decimal NetPrice => Model.NetPrice;


    [UILayout(2, 2, ColumnSizeMode = SizeMode.Fill, Alignment = UILayoutAlignment.End)]
    [UIStyle(Color = "@secondary-text")]
    [UISupportedOn(UIPlatformKind.Mobile)]
    public string NetValueCurrencyMobile => Model.NetValue.ToString("F") + " " + Model.CurrencyCode;

    [UILayout(2, 2, ColumnSizeMode = SizeMode.Fill, Alignment = UILayoutAlignment.End)]
    [UIStyle(Color = "@secondary-text")]
    [UISupportedOn(UIPlatformKind.Mobile)]
    public string GrossValueCurrencyMobile => Model.GrossValue.ToString("F") + " " + Model.CurrencyCode;


    /// <summary>
    /// Only the unit is given here, with no decimal-places property, unlike NetPrice and Quantity.
    /// </summary>
    [DisplayName("Wartość netto")]
    [UIListColumn(82, Size = 90)]
    [UIStyle(Color = "@secondary-text")]
    [UINumeric(UnitProperty = nameof(CurrencyCode))]
    public decimal NetValue => Model.NetValue;


    #region Constructor / Initialization

    public DocumentPositionListItemVM(DocumentPositionListItemModel model, Document document)
    {
        Model = model;
        // Both fields are set before Initialize runs.
        Document = document;

        Initialize();
    }

    #endregion
    #region Methods

    public Task<DocumentPosition> GetModel()
    {
        return Model.GetModel();
    }

    #endregion
    #region Initialization

    /// <summary>
    /// The setter is private, so this is the only place that sets QuantityCanRead. Calling it again
    /// leaves the flag true.
    /// </summary>
    public void Initialize()
    {
        QuantityCanRead = true;


    }

    #endregion
}
}
