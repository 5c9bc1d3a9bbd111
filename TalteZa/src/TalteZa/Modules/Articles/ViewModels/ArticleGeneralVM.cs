/*
 * Exposes the general tab of an article card: editable fields bound to the Article model through
 * SetValue, plus read-only stock figures and unit details looked up on demand. Unit and stock
 * state are fetched lazily and cached in fields. Companion CanRead/CanWrite properties gate the
 * VAT and PKWiU fields by whether the article already exists and whether the app is online.
 */
using System;
using System.ComponentModel.DataAnnotations;
using ELMEVEX.UI.Attributes;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Modules.UserFields;
using TalteZa.UI.Attributes;
using TalteZa.UI.ViewModels;

namespace TalteZa.Modules.Articles.ViewModels
{
    using UIAllarenDictionaryAttribute = TalteZa.UI.Attributes.UIVendoDictionaryAttribute;
    public class ArticleGeneralVM : LogicEntityGeneralElementVM<Article>
    {
        IUnit _unit;

        public bool CanWrite
        {
            // Writing needs all three: online, article editing enabled in settings, and the
            // TowaryEdycja permission.
            get => AppContext.IsOnline && SettingsManager.Current.EnableArticlesEdition && AllarenPermissionManager.HasPermission(UprawnienieTyp.TowaryEdycja);
        }

        /// <summary>
        /// Percent and VatDecimalPlaces are named by the VAT fields' UINumeric attributes as their
        /// unit label and precision, so VAT rates show as whole percentages.
        /// </summary>
        public string Percent { get => "%"; }
        public int VatDecimalPlaces { get => 0; }

        public IUnit Unit
        {
            get
            {
                // The unit is looked up by UnitId on first read and cached. A null result is not
                // cached, so the next read retries the lookup.
                if (_unit == null)
                {
                    _unit = DbDictionaries.GetUnit(Model.UnitId);
                }
                return _unit;
            }
        }

        public int UnitDecimalPlaces
        {
            // With no unit found, quantities fall back to 0 decimal places and no unit code.
            get => Unit?.Accuracy ?? 0;
        }

        public string UnitCode
        {
            get => Unit?.Code;
        }

        ArticleState _state;

        public ArticleState State
        {
            get
            {
                // Stock state exists only for saved articles. For a new article the lookup is
                // skipped and State stays null, so Request and Expected read as 0.
                if (_state == null && Model.IsCreated())
                {
                    _state = UnitOfWork.Instance.ArticleStateRepository.GetByArticle(Model.Id.GetValueOrDefault());
                }
                return _state;
            }
        }

        [UILayout(0, ColumnSpan = 2)]
        public string Code
        {
            get => Model.Code;
            set => SetValue(nameof(Code), () => Model.Code, x => Model.Code = x, value);
        }

        [UILayout(1, ColumnSpan = 2)]
        public string Name
        {
            get => Model.Name;
            set => SetValue(nameof(Name), () => Model.Name, x => Model.Name = x, value);
        }

        [UILayout(2, 0)]
        public string Ean
        {
            get => Model.Ean;
            set => SetValue(nameof(Ean), () => Model.Ean, x => Model.Ean = x, value);
        }

        [UILayout(2, 1)]
        [UIAllarenDictionary(DbDictionaryType.Unit)]
        public int? UnitId
        {
            get => Model.UnitId;
            // Clearing the unit stores 0 in the model, since the model's UnitId is not nullable
            // here. Group1 and Group2 below follow the same rule.
            set => SetValue(nameof(UnitId), () => Model.UnitId, x => Model.UnitId = x.GetValueOrDefault(), value);
        }

        [UILayout(3, 0)]
        [UIAllarenDictionary(DbDictionaryType.ArticleGroupI)]
        public int? Group1
        {
            get => Model.Group1Id;
            set => SetValue(nameof(Group1), () => Model.Group1Id, x => Model.Group1Id = x.GetValueOrDefault(), value);
        }

        [UILayout(3, 1)]
        [UIAllarenDictionary(DbDictionaryType.ArticleGroupII)]
        public int? Group2
        {
            get => Model.Group2Id;
            set => SetValue(nameof(Group2), () => Model.Group2Id, x => Model.Group2Id = x.GetValueOrDefault(), value);
        }

        [UILayout(4, 0)]
        [UINumeric(UnitProperty = nameof(UnitCode), DecimalPlacesProperty = nameof(UnitDecimalPlaces))]
        public decimal Request
        {
            get => State == null ? 0.0m : State.Request;
        }

        [UILayout(4, 1)]
        [UINumeric(UnitProperty = nameof(UnitCode), DecimalPlacesProperty = nameof(UnitDecimalPlaces))]
        public decimal Expected
        {
            get => State == null ? 0.0m : State.Expected;
        }


        [UILayout(5, 0)]
        public bool UseDefaultVatSell
        {
            get => Model.UseDefaultSellVatRatePercent;
            set => SetValue(nameof(UseDefaultVatSell), () => Model.UseDefaultSellVatRatePercent, x => Model.UseDefaultSellVatRatePercent = x, value);
        }

        public bool UseDefaultVatSellCanRead
        {
            // The "use default VAT" choices are readable only while the article is new, so the
            // flag can be set only at creation.
            get => !Model.IsCreated();
        }

        [UINumeric(UnitProperty = nameof(Percent), DecimalPlacesProperty = nameof(VatDecimalPlaces))]
        [UILayout(6, 0)]
        public decimal VatSell
        {
            get => Model.SellVatRatePercent;
            set => SetValue(nameof(VatSell), () => Model.SellVatRatePercent, x => Model.SellVatRatePercent = x, value);
        }

        public bool VatSellCanWrite
        {
            get => !Model.IsCreated();
        }

        public bool VatSellCanRead
        {
            // The rate is shown when it is not taken from the default or once the article exists.
            // For example, a new article with UseDefaultVatSell true hides VatSell, and after
            // saving it is shown. VatSellCanWrite also keeps it read-only from then on.
            get => !this.UseDefaultVatSell || Model.IsCreated();
        }

        [UILayout(5, 1)]
        public bool UseDefaultVatBuy
        {
            get => Model.UseDefaultBuyRatePercent;
            set => SetValue(nameof(UseDefaultVatBuy), () => Model.UseDefaultBuyRatePercent, x => Model.UseDefaultBuyRatePercent = x, value);
        }

        public bool UseDefaultVatBuyCanRead
        {
            get => !Model.IsCreated();
        }

        [UINumeric(UnitProperty = nameof(Percent), DecimalPlacesProperty = nameof(VatDecimalPlaces))]
        [UILayout(6, 1)]
        public decimal VatBuy
        {
            get => Model.BuyVatRatePercent;
            set => SetValue(nameof(VatBuy), () => Model.BuyVatRatePercent, x => Model.BuyVatRatePercent = x, value);
        }

        public bool VatBuyCanWrite
        {
            get => !Model.IsCreated();
        }

        public bool VatBuyCanRead
        {
            // VatBuy follows the same rule as VatSell, using UseDefaultVatBuy.
            get => !this.UseDefaultVatBuy || Model.IsCreated();
        }

        [UILayout(7, 0, ColumnSpan = 2)]
        public string PKWiU
        {
            get => Model.PKWiU;
            set => SetValue(nameof(PKWiU), () => Model.PKWiU, x => Model.PKWiU = x, value);
        }

        /// <summary>
        /// PKWiU is readable only while online.
        /// </summary>
        public bool PKWiUCanRead => AppContext.IsOnline;

        UserFieldsVM _userFields;

        [UILayout(8, ColumnSpan = 2)]
        [UILabel(Show = false)]
        public UserFieldsVM UserFields
        {
            // The child is created once, but CanWrite is passed as a lambda, so user-field
            // editability follows the current online state and permission each time it is checked.
            get => GetOrCreateChild(ref _userFields, () => UserFieldsVM.Create(Model, new UserFieldsOptions()
            {
                CanWrite = () => CanWrite
            }));
        }

        [UILayout(9, ColumnSpan = 2)]
        public string Description
        {
            get => Model.Description;
            set => SetValue(nameof(Description), () => Model.Description, x => Model.Description = x, value);
        }

        [UILayout(10, 0)]
        public string SupplierCode
        {
            get => Model.SupplierCode;
            set => SetValue(nameof(SupplierCode), () => Model.SupplierCode, x => Model.SupplierCode = x, value);
        }

        [UILayout(10, 1)]
        public string SupplierName
        {
            get => Model.SupplierName;
            set => SetValue(nameof(SupplierName), () => Model.SupplierName, x => Model.SupplierName = x, value);
        }
    }
}
