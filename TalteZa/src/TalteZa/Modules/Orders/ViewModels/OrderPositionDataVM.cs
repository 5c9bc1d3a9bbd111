/*
 * Binds an order position's material, its X, Y and Z dimensions and the matching surpluses to a
 * form over OrderPosition. The dimension editors take their decimal places from the current
 * settings. Write permission comes from the parent OrderPositionGeneralVM.
 */
using ELMEVEX.UI.Attributes;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.UI.Lists;
using TalteZa.UI.ViewModels;

namespace TalteZa.Modules.Orders.ViewModels
{
    public class OrderPositionDataVM : LogicEntityElementVM<OrderPosition>
    {
        /// <summary>
        /// Read from SettingsManager.Current on every access, so a settings change applies the next
        /// time the editors ask.
        /// </summary>
        public int DimensionsDecimalPlaces => SettingsManager.Current.ArticleDimensionsDecimalPlaces;

        /// <summary>
        /// False whenever the parent is not an OrderPositionGeneralVM.
        /// </summary>
        public bool CanWrite => (Parent as OrderPositionGeneralVM)?.CanWrite ?? false;

        /// <summary>
        /// AllowNull lets the material be cleared. The label links to the chosen article.
        /// </summary>
        [UILayout(0, 0, ColumnSpan = 2),
            UIListEditor(VendoListType.Articles, AllowNull = true),
            UILabel(LinkProperty = nameof(MaterialNameLink))]
        public int? MaterialId
		{
			get => Model.MaterialId;
			set => SetValue(
				"MaterialId",
				() => Model.MaterialId,
				v => Model.MaterialId = v,
				value);
		}

        public object MaterialNameLink =>
            EntityTypeAndId.Create<Article>(Model.MaterialId);

        [UILayout(1, 0), UINumeric(DecimalPlacesProperty = nameof(DimensionsDecimalPlaces))]
        public decimal DimensionX
        {
            // A null dimension reads as 0. Saving that 0 stores a non-null 0, so an edited field
            // no longer reads as unset. The same holds for every dimension and surplus below.
            get => Model.DimensionX.GetValueOrDefault();
            set => SetValue(
                "DimensionX",
                () => Model.DimensionX,
                v => Model.DimensionX = v,
                value);
        }

        [UILayout(1, 1), UINumeric(DecimalPlacesProperty = nameof(DimensionsDecimalPlaces))]
        public decimal SurplusX
        {
            get => Model.SurplusX.GetValueOrDefault();
            set => SetValue(
                "SurplusX",
                () => Model.SurplusX,
                v => Model.SurplusX = v,
                value);
        }

        [UILayout(2, 0), UINumeric(DecimalPlacesProperty = nameof(DimensionsDecimalPlaces))]
        public decimal DimensionY
        {
            get => Model.DimensionY.GetValueOrDefault();
            set => SetValue(
                "DimensionY",
                () => Model.DimensionY,
                v => Model.DimensionY = v,
                value);
        }

        [UILayout(2, 1), UINumeric(DecimalPlacesProperty = nameof(DimensionsDecimalPlaces))]
        public decimal SurplusY
        {
            get => Model.SurplusY.GetValueOrDefault();
            set => SetValue(
                "SurplusY",
                () => Model.SurplusY,
                v => Model.SurplusY = v,
                value);
        }

        [UILayout(3, 0), UINumeric(DecimalPlacesProperty = nameof(DimensionsDecimalPlaces))]
        public decimal DimensionZ
        {
            get => Model.DimensionZ.GetValueOrDefault();
            set => SetValue(
                "DimensionZ",
                () => Model.DimensionZ,
                v => Model.DimensionZ = v,
                value);
        }

        [UILayout(3, 1), UINumeric(DecimalPlacesProperty = nameof(DimensionsDecimalPlaces))]
        public decimal SurplusZ
        {
            get => Model.SurplusZ.GetValueOrDefault();
            set => SetValue(
                "SurplusZ",
                () => Model.SurplusZ,
                v => Model.SurplusZ = v,
                value);
        }
    }
}
