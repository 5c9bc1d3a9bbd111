/*
 * Header of a cash deposit or withdrawal card, binding register, amount, currency, date, payment
 * form, contractor, description and remaining amount straight to the entity model. InitializeAsync
 * builds the register choices from the bank registers repository, filtered by the visibility
 * setting that Initialize, called from OnViewCreating, loads; until Initialize runs that value is
 * 0. Most fields can be written only while the entity is not yet created. The date stays writable
 * after creation only with the permission to change KP/KW dates, and the remaining amount is never
 * writable and is shown only after creation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.Utils;
using Vendo.API.DTO.Pracownicy.Uprawnienia;
using Allaren.Data;
using Allaren.Data.Attributes;
using Allaren.Data.Entities;
using Allaren.Data.Entities.Core;
using Allaren.Data.Settings;
using Allaren.Framework;
using Allaren.Modules.CashRegisters.Collections.Cache;
using Allaren.Modules.CashRegisters.Data.Repositories;
using Allaren.Modules.CashRegisters.Logic;
using Allaren.Modules.CRM.Clients.Data.Entities;
using Allaren.UI;
using Allaren.UI.Attributes;
using Allaren.UI.Lookups;
using Allaren.UI.ViewModels;
using TalteZa.UI.ViewModels;


namespace Allaren.Modules.CashRegisters.UI.ViewModels
{
    /// <summary>
    /// Nagłowek wprowadzania KP/KW.
    /// </summary>
    [UIViewEvents(OnViewCreating = nameof(OnViewCreating))]
    public class CashRegisterHeaderVM : LogicEntityGeneralElementVM<TalteZa.Entities.CashRegister>, IInitializeAsync
    {
        #region Variables

        /// <summary>
        /// Null until first read; the getter then caches !Model.IsCreated(), so the writability is
        /// fixed at first access unless set.
        /// </summary>
        private bool? _amountCanWrite;
        private bool? _currencyCanWrite;
        /// <summary>
        /// Built on the first read of Payments and kept for the life of the view model.
        /// </summary>
        private IList<RegisterModel> _payments;
        /// <summary>
        /// Filled only by InitializeAsync, so Registers returns null before it runs.
        /// </summary>
        private IList<RegisterModel> _registers;

        #endregion

        #region View Model Event Handlers

        /// <summary>
        /// Na zakładaniu widoku.
        /// </summary>
        public void OnViewCreating()
        {
            // Loads the visibility setting that the register filter in InitializeAsync reads.
            Initialize();
        }

        /// <inheritdoc />
        public override async Task InitializeAsync()
        {
            // Materialised once so both branches filter the same list.
            var registers = VendoUnitOfWork.Instance.GetRepository<IBankRegisterRepository>().GetList().ToList();

            // Visibility 0 keeps only default registers; any other value keeps all of them, in
            // both cases sorted by code.
            if (CashRegisterVisibility == 0)
            {
                // A register with no id maps to 0, the same value CashRegisterVM.Validate rejects
                // as no register chosen.
                _registers = registers
                    .Where(x => x.IsDefault)
                    .Select(x => new RegisterModel { Id = x.Id.GetValueOrDefault(), DisplayName = x.Code })
                    .OrderBy(x => x.DisplayName)
                    .ToList();
            }
            else
            {
                _registers = registers
                    .Select(x => new RegisterModel { Id = x.Id.GetValueOrDefault(), DisplayName = x.Code })
                    .OrderBy(x => x.DisplayName)
                    .ToList();
            }
        }

        #endregion

        #region Properties

        #region First row

        /// <summary>
        /// Rejestr kasowy.
        /// </summary>
        [UILayout(0, ColumnSpan = 2)]
        [UIDictionary(nameof(Registers), ValueMember = nameof(RegisterModel.Id), DisplayMember = nameof(RegisterModel.DisplayName))]
        [DisplayName("Rejestr")]
        public int Registry
        {
            get => Model.RegistryId;
            set => this.SetValue(() => Model.RegistryId, v => Model.RegistryId = v, value, nameof(Registry));
        }
        /// <summary>
        /// The register can be picked only before the entity is created.
        /// </summary>
        public bool RegistryCanWrite => !Model.IsCreated();

        /// <summary>
        /// Dostępne rejestry.
        /// </summary>
        [UIBrowsable(false)]
        public IList<RegisterModel> Registers => _registers;

        /// <summary>
        /// Stays 0 until Initialize sets it, so InitializeAsync keeps only default registers if it
        /// runs first.
        /// </summary>
        private int CashRegisterVisibility { get; set; }

        #endregion

        #region Second row

        /// <summary>
        /// Kwota.
        /// </summary>
        [UILayout(1, 0)]
        [UINumeric(DecimalPlacesProperty = nameof(DecimalPlaces))]
        [DisplayName("Kwota")]
        public decimal Amount
        {
            get => Model.Amount;
            set => this.SetValue(() => Model.Amount, v => Model.Amount = v, value, nameof(Amount));
        }
        [Browsable(false)]
        public bool AmountCanWrite
        {
            // ??= computes the value once and then keeps returning the cached one.
            get => _amountCanWrite ??= !Model.IsCreated();
            set
            {
                // Only a real change notifies, and it passes an empty property name, the usual
                // signal that all properties changed.
                if (this.SetValue<bool?>(nameof(AmountCanWrite), ref _amountCanWrite, value))
                    CallPropertyChanged("");
            }
        }

        /// <summary>
        /// Waluta.
        /// </summary>
        [UILayout(1, 1)]
        [VendoUIDictionary(VendoDictionaryType.Currency)]
        [DisplayName("Waluta")]
        public int Currency
        {
            get => Model.CurrencyID;
            set => this.SetValue(() => Model.CurrencyID, v => Model.CurrencyID = v, value, nameof(Currency));
        }
        [Browsable(false)]
        public bool CurrencyCanWrite
        {
            // Same caching as AmountCanWrite: computed once from the created state, then kept.
            get => _currencyCanWrite ??= !Model.IsCreated();
            set
            {
                if (this.SetValue<bool?>(nameof(CurrencyCanWrite), ref _currencyCanWrite, value))
                    CallPropertyChanged("");
            }
        }

        #region Unit Code

        /// <summary>
        /// Waluta rejestru.
        /// </summary>
        public string UnitCode => VendoDictionaries.GetCurrency(Currency).Code ?? "";

        #endregion

        /// <summary>
        /// Liczba miejsc po przecinku.
        /// </summary>
        public int DecimalPlaces => 2;

        #endregion

        #region Third row

        /// <summary>
        /// Data wprowadzenia.
        /// </summary>
        [UILayout(2, 0)]
        [UIDateTime(UIDateTimeType.Date)]
        [DisplayName("Data")]
        public DateTime Date
        {
            get => Model.EntryDate;
            set => this.SetValue(() => Model.EntryDate, v => Model.EntryDate = v, value, nameof(Date));
        }
        /// <summary>
        /// Goes through DateCanWriteCore, which adds the permission check after creation.
        /// </summary>
        public bool DateCanWrite => DateCanWriteCore;

        /// <summary>
        /// Forma płatności.
        /// </summary>
        [UILayout(2, 1)]
        [UIDictionary(nameof(Payments), AllowNull = true, ValueMember = nameof(RegisterModel.Id), DisplayMember = nameof(RegisterModel.DisplayName))]
        [DisplayName("Forma płatności")]
        public int PaymentFormId
        {
            get => Model.PaymentFormId;
            set => this.SetValue(nameof(PaymentFormId), () => Model.PaymentFormId, v => Model.PaymentFormId = v, value);
        }
        /// <summary>
        /// The payment form is locked once the entity is created, like register, amount and
        /// contractor.
        /// </summary>
        public bool PaymentFormIdCanWrite => !Model.IsCreated();

        /// <summary>
        /// Dostępne formy płatności kasowych.
        /// </summary>
        [UIBrowsable(false)]
        [DisplayName("Płatności")]
        public IList<RegisterModel> Payments
        {
            get
            {
                if (_payments == null)
                {
                    _payments = new List<RegisterModel>();
                    // Only payment forms flagged for cash registers are offered, sorted by id
                    // rather than by name.
                    ELMEVEX.Utils.CollectionHelper.AddRange(_payments, VendoDictionaries.GetPaymentForms()
                        .Where(x => x.IsCashRegister)
                        .Select(x => new RegisterModel { Id = x.Id, DisplayName = x.Name })
                        .OrderBy(x => x.Id));
                }
                return _payments;
            }
        }

        #endregion

        #region Contractor

        /// <summary>
        /// Kontrahent.
        /// </summary>
        [UILayout(3, ColumnSpan = 2)]
        [UILink(LinkProperty = nameof(ContractorLink))]
        [VendoUIListLookup(VendoListType.Clients)]
        [DisplayName("Kontrahent")]
        public int? Contractor
        {
            get => Model.ClientId;
            set => this.SetValue(() => Model.ClientId, v => Model.ClientId = v, value, nameof(Contractor));
        }
        /// <summary>
        /// Builds a link to the client record from the model's client id, so the contractor field
        /// can open it.
        /// </summary>
        public object ContractorLink => EntityTypeAndId.Create<Client>(Model.ClientId);
        public bool ContractorCanWrite => !Model.IsCreated();

        #endregion

        #region Description

        /// <summary>
        /// Opis.
        /// </summary>
        [UIString(UIStringType.MultiLineText, 1, 12)]
        [UILayout(4, ColumnSpan = 2)]
        [DisplayName("Opis")]
        public string Description
        {
            get => Model.Description;
            set => this.SetValue(() => Model.Description, v => Model.Description = v, value, nameof(Description));
        }
        /// <summary>
        /// Always true, as DescriptionCanReadCore returns a constant.
        /// </summary>
        public bool DescriptionCanRead => DescriptionCanReadCore;
        public bool DescriptionCanWrite => !Model.IsCreated();

        #endregion

        #region Remained

        /// <summary>
        /// Kwota pozostająca do rozliczenia.
        /// </summary>
        [UILayout(5, ColumnSpan = 2)]
        [UINumeric(DecimalPlacesProperty = nameof(DecimalPlaces), UnitProperty = nameof(UnitCode))]
        [DisplayName("Pozostaje do rozliczenia")]
        public decimal Remained
        {
            get => Model.Remained;
            set => this.SetValue(() => Model.Remained, v => Model.Remained = v, value, nameof(Remained));
        }
        /// <summary>
        /// Remained is never editable in the header.
        /// </summary>
        public bool RemainedCanWrite => false;
        /// <summary>
        /// Shown only for created entities, where a remaining amount exists.
        /// </summary>
        public bool RemainedCanRead => Model.IsCreated();

        #endregion

        #endregion

        #region Construction

        /// <inheritdoc />
        [Obsolete("Initalize using VendoAsyncClassFactory", true)]
        public CashRegisterHeaderVM()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Wczytuje ustawienia widoczności kas.
        /// </summary>
        public void Initialize()
        {
            // The enum setting is read as an int; 0 is the value that InitializeAsync takes to
            // mean default registers only.
            CashRegisterVisibility = (int)VendoSettingsManager.Current.CashRegisterVisibility;
        }

        /// <summary>
        /// A new entry's date is always writable; after creation it is writable only with the
        /// date-change permission.
        /// </summary>
        private bool DateCanWriteCore => !Model.IsCreated() || VendoPermissionManager.HasPermission(UprawnienieTyp.PlatnosciPrawoZmianyDatyKPKW);

        public bool DescriptionCanReadCore => true;

        #endregion
    }
}
