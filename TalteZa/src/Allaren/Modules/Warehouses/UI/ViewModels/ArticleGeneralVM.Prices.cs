using System;
using Allaren.Data;

namespace Allaren.Modules.Warehouses.UI.ViewModels;

// The price and HTML-description members that ArticleGeneralVM.cs calls: the article's default price (net), its gross value at the sell VAT rate,
// in the default price's currency; the article carries one description.
public partial class ArticleGeneralVM
{
    public int PriceDecimalPlaces => 2;
    public string PriceCurrencyCode => AllarenDictionaries.GetCurrency(Model.DefaultPriceCurrencyId)?.Code;

    private decimal GetNetPrice() => Model.DefaultPrice;

    private void SetNetPrice(decimal value)
    {
        this.SetValue(
               nameof(NetPrice)
               , () => Model.DefaultPrice
               , v => Model.DefaultPrice = v
               , value);
    }

    private decimal GetGrossPrice() => Math.Round(Model.DefaultPrice * (100 + Model.SellVatRatePercent) / 100, PriceDecimalPlaces, MidpointRounding.AwayFromZero);

    private void SetGrossPrice(decimal value)
    {
        SetNetPrice(Math.Round(value * 100 / (100 + Model.SellVatRatePercent), PriceDecimalPlaces, MidpointRounding.AwayFromZero));
    }

    private string GetDescriptionHtml() => Model.Description;

    private void SetDescriptionHtml(string value) => Description = value;
}
