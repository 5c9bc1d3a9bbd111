/*
 * Exposes an order position's material and its three dimensions, each with a surplus value, and
 * maps every property onto the OrderPosition model through SetValue. The model is taken once from
 * a delegate in SetInitializationParameters. The decimal places for all dimension fields are read
 * from the current settings when the constructor runs. Write access comes from the parent
 * OrderPositionVM.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.Data.Entities.Core;
using Allaren.Data.Settings;
using Allaren.Framework;
using Allaren.Modules.Orders.Data.Entities;
using Allaren.Modules.UserFields.UI.ViewModels;
using Allaren.Modules.Warehouses.Data.Entities;
using Allaren.UI;
using Allaren.UI.Attributes;
using Allaren.UI.Lookups;
using Allaren.UI.ViewModels;
using TalteZa.UI.ViewModels;

namespace Allaren.Modules.Orders.UI.ViewModels
{
    public class OrderPositionDataVM : LogicEntityElementVM<OrderPosition>, IInitializeAsync, IInitializeAsyncWithInitialParameters
    {
        bool _paramsSet;
        private OrderPosition _model;

        public int DimensionsDecimalPlaces { get; private set; }
        /// <summary>
        /// Only an OrderPositionVM parent grants write access; any other parent or none yields
        /// false.
        /// </summary>
        public bool CanWrite => (Parent as OrderPositionVM)?.CanWrite ?? false;

        #region Dimensions

        [DisplayName("Materiał"), UILayout(0, 0, ColumnSpan = 2), VendoUIListLookup(VendoListType.Articles)]
        [UILink(LinkProperty = nameof(MaterialNameLink))]
        public int? MaterialId
        {
            get => Model.MaterialId;
            set => this.SetValue(nameof(MaterialId), () => Model.MaterialId, x => Model.MaterialId = x, value);
        }
        public object MaterialNameLink => EntityTypeAndId.Create<Article>(Model.MaterialId);

        [DisplayName("Szerokość"), UILayout(1, 0)]
        [UINumeric(DecimalPlacesProperty = nameof(DimensionsDecimalPlaces))]
        public decimal DimensionX
        {
            // A null dimension in the model is shown as 0, and writes go back into the nullable
            // model field; each surplus and dimension below works the same way.
            get => Model.DimensionX.GetValueOrDefault();
            set => this.SetValue(nameof(DimensionX), () => Model.DimensionX, x => Model.DimensionX = x, value);
        }

        [DisplayName("Szerokość narzut"), UILayout(1, 1)]
        [UINumeric(DecimalPlacesProperty = nameof(DimensionsDecimalPlaces))]
        public decimal SurplusX
        {
            get => Model.SurplusX.GetValueOrDefault();
            set => this.SetValue(nameof(SurplusX), () => Model.SurplusX, x => Model.SurplusX = x, value);
        }

        [DisplayName("Długość"), UILayout(2, 0)]
        [UINumeric(DecimalPlacesProperty = nameof(DimensionsDecimalPlaces))]
        public decimal DimensionY
        {
            get => Model.DimensionY.GetValueOrDefault();
            set => this.SetValue(nameof(DimensionY), () => Model.DimensionY, x => Model.DimensionY = x, value);
        }

        [DisplayName("Długość narzut"), UILayout(2, 1)]
        [UINumeric(DecimalPlacesProperty = nameof(DimensionsDecimalPlaces))]
        public decimal SurplusY
        {
            get => Model.SurplusY.GetValueOrDefault();
            set => this.SetValue(nameof(SurplusY), () => Model.SurplusY, x => Model.SurplusY = x, value);
        }

        [DisplayName("Grubość"), UILayout(3, 0)]
        [UINumeric(DecimalPlacesProperty = nameof(DimensionsDecimalPlaces))]
        public decimal DimensionZ
        {
            get => Model.DimensionZ.GetValueOrDefault();
            set => this.SetValue(nameof(DimensionZ), () => Model.DimensionZ, x => Model.DimensionZ = x, value);
        }

        [DisplayName("Grubość narzut"), UILayout(3, 1)]
        [UINumeric(DecimalPlacesProperty = nameof(DimensionsDecimalPlaces))]
        public decimal SurplusZ
        {
            get => Model.SurplusZ.GetValueOrDefault();
            set => this.SetValue(nameof(SurplusZ), () => Model.SurplusZ, x => Model.SurplusZ = x, value);
        }

        #endregion

        /// <summary>
        /// This constructor is public and not obsolete, and it reads the dimension precision at
        /// once, so VendoSettingsManager.Current must be available at construction time.
        /// </summary>
        public OrderPositionDataVM()
        {
            Initialize();
        }

        public async Task InitializeAsync()
        {
        }

        public IUserFieldAdditionalSettingProvider AdditionalUserFieldsProvider { get; set; }
        internal override OrderPosition Model => _model;
        /// <summary>
        /// The delegate is invoked only here, so the view model keeps the OrderPosition instance it
        /// returned at this moment instead of re-reading the parent's Model later.
        /// </summary>
        public Task SetInitializationParameters(Func<OrderPosition> model)
        {
            // A second call throws InvalidOperationException; ParametersInitializationDone simply
            // reports _paramsSet.
            if (ParametersInitializationDone)
                throw new InvalidOperationException();

            _model = model();
            _paramsSet = true;
            return Task.CompletedTask;
        }
        public bool ParametersInitializationDone => _paramsSet;

        private void Initialize()
        {
            DimensionsDecimalPlaces = VendoSettingsManager.Current.ArticleDimensionsDecimalPlaces;
        }
    }
}
