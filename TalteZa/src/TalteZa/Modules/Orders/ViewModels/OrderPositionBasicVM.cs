/*
 * Binds an order position's basic fields to a form, with each editable property reading from and
 * writing to OrderPosition through SetValue. The article unit is fetched once and drives the
 * quantity editor's unit label and decimal places. Link properties carry an entity type and id for
 * navigation. Write permission comes from the parent OrderPositionGeneralVM.
 */
using System;
using System.Linq;
using ELMEVEX.UI.Attributes;
using Allaren.Data;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Modules.UserFields;
using TalteZa.UI.Attributes;
using TalteZa.UI.Lists;
using TalteZa.UI.ViewModels;
using Allaren.UI;

namespace TalteZa.Modules.Orders.ViewModels
{
    public class OrderPositionBasicVM : LogicEntityElementVM<OrderPosition>
    {
        /// <summary>
        /// False whenever the parent is not an OrderPositionGeneralVM.
        /// </summary>
        public bool CanWrite => (Parent as OrderPositionGeneralVM)?.CanWrite ?? false;

		IUnit _unit;
		public IUnit Unit
		{
			get
			{
			    // Cached after the first successful lookup. While ArticleUnitId is null the unit
			    // stays null and is retried on each read. Once loaded, a later change of
			    // ArticleUnitId does not reload it.
			    if (_unit == null)
			    {
			        if (Model.ArticleUnitId.HasValue)
			        {
			            _unit = DbDictionaries.GetUnit(Model.ArticleUnitId.Value);
			        }
			    }

			    return _unit;
			}
		}

		public string UnitCode => Unit?.Code;

		/// <summary>
		/// With no unit the quantity shows 0 decimals. Example: a unit with Accuracy 3 shows the
		/// quantity to three places.
		/// </summary>
		public int UnitDecimalPlaces => Unit?.Accuracy ?? 0;


        [UILayout(0, 0, ColumnSpan = 2), UILabel(LinkProperty = nameof(CodeLink))]
        public string Code
		{
			get => Model.Code;
			set => SetValue(
				"Code",
				() => Model.Code,
				(v) => Model.Code = v,
				value);
		}

        public bool CodeCanWrite => false;

        public object CodeLink =>
            EntityTypeAndId.Create<Article>(Model.ArticleId);


        [UILayout(1, 0, ColumnSpan = 2)]
		public string Name
		{
			get => Model.Name;
			set => SetValue(
				"Name",
				() => Model.Name,
				(v) => Model.Name = v,
				value);
		}

        [UILayout(2, 0), UINumeric(
            UnitProperty = nameof(UnitCode),
            DecimalPlacesProperty = nameof(UnitDecimalPlaces))]
		public decimal? Quantity
		{
			get => Model.Quantity;
			set => SetValue(
				"Quantity",
				() => Model.Quantity,
				(v) => Model.Quantity = v,
				value);
		}

        [UILayout(2, 1), UIDateTime(UIDateTimeType.Date)]
        public DateTime Deadline
		{
			get => Model.Deadline.GetValueOrDefault();
			set => SetValue(
				"Deadline",
				() => Model.Deadline,
                (v) => Model.Deadline = v,
				value);
		}

		[UILayout(3, 0)]
        [UIVendoDictionary(DbDictionaryType.Employee, false, SupportsDbDictionarySearchFilter.FromDbType)]
        public int? SupervisorId
		{
			// A stored 0 reads as null, so the editor shows no employee selected.
			get =>
				Model.SupervisorId != 0 ? Model.SupervisorId : (int?)null;
			set => SetValue(
				"SupervisorId",
				() => Model.SupervisorId,
				(v) => Model.SupervisorId = v,
				value);
		}

        [UILayout(3, 1)]
        public EConstructionStructureType EConstructionStructureType
		{
			get => Model.EConstructionStructureType;
			set => SetValue(
				"EConstructionStructureType",
				() => Model.EConstructionStructureType,
				(v) => Model.EConstructionStructureType = v,
				value);
		}

        [UILayout(4, 0), UILabel(LinkProperty = nameof(OrderNameLink))]
        public string Order
		{
			get
			{
				// Blocks synchronously on the asynchronous lookup on every read. Yields null when
				// the lookup finds nothing.
				return ListLookupManager.Lookup(
				    TypDanychRekordu.Zamówienie,
				    Model.OrderId).GetAwaiter().GetResult()?.DisplayName;
			}
		}

		public object OrderNameLink =>
			EntityTypeAndId.Create<TalteZa.Entities.Order>(Model.OrderId);

        [UILayout(4, 1), UILabel(LinkProperty = nameof(ParentNameLink))]
        public string ParentPosition =>
            Model.ParentPositionCode;

		public object ParentNameLink =>
			EntityTypeAndId.Create<TalteZa.Entities.OrderPosition>(Model.ParentPositionId);

		/// <summary>
		/// The parent position and converter rows apply only when the position has a parent.
		/// </summary>
		public bool ParentPositionCanRead => Model.ParentPositionId.HasValue;

		[UILayout(5, 0, ColumnSpan = 2)]
		public decimal ParentPositionConverter
		{
			// A null converter reads as 0.
			get => Model.ParentPositionConverter.GetValueOrDefault();
			set => SetValue(
				"ParentPositionConverter",
				() => Model.ParentPositionConverter,
				(v) => Model.ParentPositionConverter = v,
				value);
		}

		public bool ParentPositionConverterCanRead => Model.ParentPositionId.HasValue;

		UserFieldsVM _userFields;
		[UILayout(6, 0, ColumnSpan = 2), UILabel(Show = false)]
		public UserFieldsVM UserFields =>
			GetOrCreateChild(
				ref _userFields,
				() => UserFieldsVM.Create(Model, new UserFieldsOptions
				{
                    CanWrite = () => CanWrite,
                    CustomKind = Model.OrderType
				}));

		[UILayout(7, 0, ColumnSpan = 2), UIString(UIStringType.Multiline)]
		public string Description
		{
			get => Model.Description;
			set => SetValue(
				"Description",
				() => Model.Description,
				(v) => Model.Description = v,
				value);
		}
	}
}
