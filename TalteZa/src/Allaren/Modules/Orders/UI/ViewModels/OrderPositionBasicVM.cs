/*
 * Presents the basic fields of one order position for editing, and each editable property writes
 * to the OrderPosition model through SetValue. The model is supplied once through
 * SetInitializationParameters. InitializeAsync then builds the user-field child and looks up the
 * order's display name, and both of these read Model, so the parameters must be set first. Write
 * access comes from the parent general view model, and the unit shown beside the quantity is
 * resolved lazily from the article unit id.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Vendo.API.DTO.Bazowe;
using Vendo.API.DTO;
using Vendo.ComponentModel;
using Allaren.Data;
using Allaren.Data.Entities;
using Allaren.Data.Entities.Core;
using Allaren.Framework;
using Allaren.Modules.Orders.Data.Entities;
using Allaren.Modules.Warehouses.Data.Entities;
using Allaren.Modules.UserFields.UI.ViewModels;
using Allaren.UI;
using Allaren.UI.Attributes;
using Allaren.UI.ViewModels;
using TalteZa.UI.ViewModels;

namespace Allaren.Modules.Orders.UI.ViewModels
{
    public class OrderPositionBasicVM : LogicEntityElementVM<OrderPosition>, IInitializeAsync, IInitializeAsyncWithInitialParameters
    {
        private OrderPosition _model;
        IUnit _unit;

        public bool ParametersInitializationDone { get; private set; }
        internal override OrderPosition Model => _model;
        /// <summary>
        /// Write access is taken from the parent only when it is an OrderPositionGeneralVM; with
        /// any other parent or none, CanWrite is false.
        /// </summary>
        public bool CanWrite => (Parent as OrderPositionGeneralVM)?.CanWrite ?? false;

        public IUnit Unit
        {
            get
            {
                // The dictionary is queried only while the cache is empty and the model has an
                // article unit id. A null id gives null on every read, and a null result from
                // GetUnit means the lookup runs again on the next read.
                if (_unit == null && Model.ArticleUnitId != null)
                    _unit = VendoDictionaries.GetUnit(Model.ArticleUnitId.Value);
                return _unit;
            }
        }
        public string UnitCode => Unit?.Code;
        /// <summary>
        /// With no unit the quantity uses zero decimal places; otherwise the unit's accuracy sets
        /// them.
        /// </summary>
        public int UnitDecimalPlaces => Unit?.Accuracy ?? 0;

        #region Basic

        [DisplayName("Kod"), UILayout(0, 0, ColumnSpan = 2), UILink(LinkProperty = nameof(CodeLink))]
        public string Code
        {
            get => Model.Code;
            set => this.SetValue(nameof(Code), () => Model.Code, x => Model.Code = x, value);
        }
        public bool CodeCanWrite => false;
        public object CodeLink => EntityTypeAndId.Create<Article>(Model.ArticleId);

        [DisplayName("Nazwa"), UILayout(1, 0, ColumnSpan = 2)]
        public string Name
        {
            get => Model.Name;
            set => this.SetValue(nameof(Name), () => Model.Name, x => Model.Name = x, value);
        }

        [DisplayName("Ilość"), UILayout(2, 0)]
        [UINumeric(UnitProperty = nameof(UnitCode), DecimalPlacesProperty = nameof(UnitDecimalPlaces))]
        public decimal? Quantity
        {
            get => Model.Quantity;
            set => this.SetValue(nameof(Quantity), () => Model.Quantity, x => Model.Quantity = x, value);
        }

        [DisplayName("Termin"), UILayout(2, 1),
        UIDateTime(UIDateTimeType.Date)]
        public DateTime Deadline
        {
            // A missing deadline is shown as default(DateTime), that is DateTime.MinValue, while
            // the setter writes into the nullable model field.
            get => Model.Deadline.GetValueOrDefault();
            set => this.SetValue(nameof(Deadline), () => Model.Deadline, x => Model.Deadline = x, value);
        }

        [DisplayName("Kierownik"), UILayout(3, 0)]
        [VendoUIDictionary(VendoDictionaryType.Employee)]
        public int? SupervisorId
        {
            // A supervisor id of 0 in the model is shown as null, so an unset supervisor appears
            // empty in the employee dictionary field instead of selecting id 0.
            get => Model.SupervisorId != 0 ? Model.SupervisorId : (int?)null;
            set => this.SetValue(nameof(SupervisorId), () => Model.SupervisorId, x => Model.SupervisorId = x, value);
        }

        [DisplayName("Typ"), UILayout(3, 1)]
        public EConstructionStructureType EConstructionStructureType
        {
            get => Model.EConstructionStructureType;
            set => this.SetValue(nameof(EConstructionStructureType), () => Model.EConstructionStructureType, x => Model.EConstructionStructureType = x, value);
        }

        [DisplayName("Numer seryjny"), UILayout(4, 0, ColumnSpan = 0)]
        public string SerialNumber
        {
            get => Model.SerialNumber;
            set => this.SetValue(nameof(SerialNumber), () => Model.SerialNumber, x => Model.SerialNumber = x, value);
        }

        [UILayout(4, 1)]
        public PozycjaZleceniaKanban? Kanban
        {
            get => Model.Kanban;
            set => this.SetValue(nameof(Kanban), () => Model.Kanban, x => Model.Kanban = x, value);
        }

        #endregion

        #region Additional

        [DisplayName("Zlecenie")]
        [UILayout(5, 0), UILink(LinkProperty = nameof(OrderNameLink))]
        public string Order { get; private set; }
        public object OrderNameLink => EntityTypeAndId.Create<Order>(Model.OrderId);

        [DisplayName("Pozycja nadrzędna"), UILayout(6, 0), UILink(LinkProperty = nameof(ParentNameLink))]
        public string ParentPosition => Model.ParentPositionCode;
        public object ParentNameLink => EntityTypeAndId.Create<OrderPosition>(Model.ParentPositionId);
        /// <summary>
        /// The parent-position link and the converter field are readable only when the model has a
        /// parent position id.
        /// </summary>
        public bool ParentPositionCanRead => Model.ParentPositionId.HasValue;

        [DisplayName("Przelicznik do pozycji nadrzędnej"), UILayout(6, 1, ColumnSpan = 2)]
        public decimal ParentPositionConverter
        {
            get => Model.ParentPositionConverter.GetValueOrDefault();
            set => this.SetValue(nameof(ParentPositionConverter), () => Model.ParentPositionConverter, x => Model.ParentPositionConverter = x, value);
        }
        public bool ParentPositionConverterCanRead => Model.ParentPositionId.HasValue;

        [DisplayName("Pola użytkownika"), UILayout(7, 0, ColumnSpan = 2), UILabel(Show = false)]
        public UserFieldsVM UserFields { get; private set; }

        [DisplayName("Opis"), UILayout(8, 0, ColumnSpan = 2), 
        UIString(UIStringType.MultiLine, 1, 12)]
        public string Description
        {
            get => Model.Description;
            set => this.SetValue(nameof(Description), () => Model.Description, x => Model.Description = x, value);
        }

        #endregion

        /// <summary>
        /// The Obsolete attribute has error set to true, so any direct call to this constructor
        /// fails to compile; instances are built by the async class factory.
        /// </summary>
        [Obsolete("Initalize using VendoAsyncClassFactory", true)]
        public OrderPositionBasicVM()
        {
        }

        public async Task InitializeAsync()
        {
            // User fields read the model through a delegate and check CanWrite each time they ask,
            // and CustomKind is set from the model's order type.
            UserFields = await UserFieldsVM.Create(() => Model, new UserFieldsOptions { CanWrite = () => CanWrite, CustomKind = Model.OrderType });
            SetChild(UserFields, true);
            // Looks up the order record by OrderId; if no entry comes back, Order stays null.
            var lookups = await ListLookupManager.Lookup(TypDanychRekordu.Zlecenie, new object[] { Model.OrderId });
            Order = lookups.FirstOrDefault()?.DisplayName;
        }

        public Task SetInitializationParameters(OrderPosition model)
        {
            // Parameters can be set only once; a second call throws InvalidOperationException and
            // keeps the first model.
            if (ParametersInitializationDone)
                throw new InvalidOperationException();

            _model = model;
            ParametersInitializationDone = true;
            return Task.CompletedTask;
        }
    }
}
