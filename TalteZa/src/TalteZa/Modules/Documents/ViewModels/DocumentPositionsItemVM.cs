/*
 * List-row view model that wraps a DocumentPositionListItemModel. It exposes the underlying
 * DocumentPosition entity through IEntityContainer, takes its identity from the model's Id, and
 * turns model values into display strings for the numbered list columns and the grid layout.
 */
using Vendo.Entities;
using TalteZa.Models.Documents;
using Allaren.UI.ViewModels;
using System;
using System.ComponentModel;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using TalteZa.Entities;

namespace TalteZa.Modules.Documents.ViewModels
{
    public class DocumentPositionsItemVM : ListItemVM, IEntityContainer<DocumentPosition>
    {
        public DocumentPositionListItemModel Model { get; }
        /// <summary>
        /// This is an explicit implementation, so the entity is reached only through the interface,
        /// while the public Model property returns the list-item model.
        /// </summary>
        DocumentPosition IEntityContainer<DocumentPosition>.Model => Model.Model;

        public override int Id => Model.Id;

        /// <summary>
        /// The display name reuses Name.
        /// </summary>
        public override string DisplayName => Name;

        public string Group => Model.Group;

        [DisplayName("Lp")]
        [UIListColumn(0)]
        [UILayout(0, 0, ColumnSize = 30, ColumnSizeMode = SizeMode.Absolute, HorizontalOptions = LayoutOptions.Start)]
        [UIStyle(FontProperty = "BoldFont")]
        public string Lp => Model.Subindex.HasValue
            ? $"{Model.Index}.{Model.Subindex.Value}"
            : Model.Index.ToString();

        [DisplayName("Nazwa")]
        [UIListColumn(1)]
        [UILayout(0, 1, ColumnSpan = 2)]
        [UIStyle(FontProperty = "BoldFont")]
        public string Name => Model.Name;

        [DisplayName("Towar")]
        [UIListColumn(2)]
        [UILayout(1, 1, ColumnSizeMode = SizeMode.Star)]
        public string ArticleCode => Model.ArticleCode;

        [DisplayName("Cena netto")]
        [UIListColumn(3)]
        [UILayout(1, 2, ColumnSizeMode = SizeMode.Auto, HorizontalOptions = LayoutOptions.End)]
        [UIStyle(Color = "@secondary-text")]
        public string PriceCurrency => Model.NetPrice.ToString("F") + " " + Model.CurrencyCode;

        [DisplayName("Ilość")]
        [UIListColumn(4)]
        [UILayout(2, 1, ColumnSizeMode = SizeMode.Star)]
        [UIStyle(Color = "@secondary-text")]
        public string QuantityPrice => $"{Model.Quantity} {Model.UnitCode} x {Model.Price.ToString("F")} {Model.CurrencyCode}";

        [DisplayName("Wartość netto")]
        [UIListColumn(5)]
        [UILayout(2, 2, ColumnSizeMode = SizeMode.Auto, HorizontalOptions = LayoutOptions.End)]
        [UIStyle(Color = "@secondary-text")]
        public string NetValueCurrency => Model.NetValue.ToString("F") + " " + Model.CurrencyCode;

        public DocumentPositionsItemVM(DocumentPositionListItemModel model)
        {
            Model = model;
        }
    }
}
