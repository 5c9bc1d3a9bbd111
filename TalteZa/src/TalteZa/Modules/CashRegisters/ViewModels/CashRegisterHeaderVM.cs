/*
 * Header view model that exposes the fields of a cash register document to the card: registry,
 * amount, currency, date, payment form, contractor, description and remaining amount. Each
 * property reads from and writes to the model through SetValue. The companion CanWrite properties
 * lock the fields once the model is created. Remained is always read-only and is shown only after
 * creation. The registry and payment-form dictionaries are built lazily on first read and cached
 * for the view model's lifetime.
 */
using Allaren.UI.ViewModels;
using TalteZa.Entities;
using TalteZa.UI.ViewModels;
using TalteZa.UI.Lists;
using TalteZa.UI.Attributes;
using ELMEVEX.UI.Attributes;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using TalteZa.Data;

using ELMEVEX.ComponentModel;
using System.Collections.ObjectModel;
using ELMEVEX;
using TalteZa.Data.Settings;

namespace TalteZa.Modules.CashRegisters.ViewModels
{
  public class CashRegisterHeaderVM: LogicEntityGeneralElementVM<CashRegister>
  {
    private IList<RegisterModel> _payments;
    private IList<RegisterModel> _registers;
    private bool? _amountCanWrite;
    private bool? _currencyCanWrite;

    public string UnitCode
    {
      get
      {
        // Falls back to an empty string when the currency has no code; it is used as the unit
        // label of Remained.
        return DbDictionaries.GetCurrency(Currency).Code ?? "";
      }
    }

    /// <summary>
    /// Both Amount and Remained are shown with this fixed precision of two decimals.
    /// </summary>
    public int DecimalPlaces { get => 2; }

    [UILayout(0, ColumnSpan = 2)]
    [UIDictionary("Registers", ValueMember = nameof(RegisterModel.Id), DisplayMember = nameof(RegisterModel.DisplayName))]
    public int Registry
    {
      get
      {
        return Model.RegistryId;
      }
      set
      {
        SetValue(() => Model.RegistryId, v => Model.RegistryId = v, value);
      }
    }

    public bool RegistryCanWrite
    {
      get
      {
        return !Model.IsCreated();
      }
    }

    [UIBrowsable(false)]
    public IList<RegisterModel> Registers
    {
      get
      {
        // Built once, so a change to the visibility setting after the first read does not affect
        // this instance.
        if (_registers == null)
        {
          var visibility = SettingsManager.Current.CashRegisterVisibility;
          var internalRegisters = UnitOfWork.Instance.BankRegisterRepository.GetList();
          // A visibility of 0 limits the list to default registries; any other value shows all of
          // them, sorted by code. A null registry id becomes 0, which Validate treats as no
          // registry chosen.
          if (visibility == 0)
            this._registers = internalRegisters.Where(x => x.IsDefault).Select(x => new RegisterModel { DisplayName = x.Code, Id = x.Id.GetValueOrDefault() }).OrderBy(x => x.DisplayName).ToList();
          else
            this._registers = internalRegisters.Select(x => new RegisterModel { DisplayName = x.Code, Id = x.Id.GetValueOrDefault() }).OrderBy(x => x.DisplayName).ToList();
        }
        return _registers;
      }
    }

    [UILayout(1, 0)]
    [UINumeric(DecimalPlacesProperty = nameof(DecimalPlaces))]
    public decimal Amount
    {
      get
      {
        return Model.Amount;
      }
      set
      {
        SetValue(() => Model.Amount, v => Model.Amount = v, value);
      }
    }

    [Browsable(false)]
    public bool AmountCanWrite
    {
      get
      {
        // Computed once from IsCreated and then cached, so a later creation does not lock the
        // field unless the setter is used.
        return _amountCanWrite ?? (_amountCanWrite = !Model.IsCreated()).Value;
      }
      set
      {
        // When the value changes, raising a change for the empty name makes bound editors re-query
        // every property.
        if (SetValue(nameof(AmountCanWrite), ref _amountCanWrite, value))
          this.CallPropertyChanged("");
      }
    }

    [UILayout(1, 1)]
    [UIVendoDictionary(DbDictionaryType.Currency, false, SupportsDbDictionarySearchFilter.FromDbType)]
    public int Currency
    {
      get
      {
        return Model.CurrencyID;
      }
      set
      {
        SetValue(() => Model.CurrencyID, v => Model.CurrencyID = v, value);
      }
    }

    [Browsable(false)]
    public bool CurrencyCanWrite
    {
      get
      {
        // Cached the same way as AmountCanWrite.
        return _currencyCanWrite ?? (_currencyCanWrite = !Model.IsCreated()).Value;
      }
      set
      {
        if (SetValue(nameof(CurrencyCanWrite), ref _currencyCanWrite, value))
          this.CallPropertyChanged("");
      }
    }

    [UILayout(2, 0)]
    [UIDateTime(UIDateTimeType.Date)]
    public DateTime Date
    {
      get
      {
        return Model.EntryDate;
      }
      set
      {
        SetValue(() => Model.EntryDate, v => Model.EntryDate = v, value);
      }
    }

    public bool DateCanWrite
    {
      get
      {
        return !Model.IsCreated();
      }
    }

    [UILayout(2, 1)]
    [UIDictionary("Payments", AllowNull = true, ValueMember = nameof(RegisterModel.Id), DisplayMember = nameof(RegisterModel.DisplayName))]
    public int PaymentFormId
    {
      get
      {
        return Model.PaymentFormId;
      }
      set
      {
        // Uses the overload that takes an explicit property name for the change notification.
        SetValue(nameof(PaymentFormId), () => Model.PaymentFormId, v => Model.PaymentFormId = v, value);
      }
    }

    public bool PaymentFormIdCanWrite
    {
      get
      {
        return !Model.IsCreated();
      }
    }

    [UIBrowsable(false)]
    public IList<RegisterModel> Payments
    {
      get
      {
        if (_payments == null)
        {
          this._payments = new List<RegisterModel>();
          // Only payment forms flagged IsCashRegister are offered, ordered by id rather than by
          // name.
          this._payments.AddRange(DbDictionaries.GetPaymentForms().Where(x => x.IsCashRegister).Select(x => new RegisterModel { DisplayName = x.Name, Id = x.Id }).OrderBy(x => x.Id));
        }
        return _payments;
      }
    }

    [UILayout(3, ColumnSpan = 2)]
    [UILabel(LinkProperty = nameof(ContractorLink))]
    [UIListEditor(VendoListType.Clients)]
    public int? Contractor
    {
      get
      {
        return Model.ClientId;
      }
      set
      {
        SetValue(() => Model.ClientId, v => Model.ClientId = v, value);
      }
    }

    public object ContractorLink
    {
      get
      {
        // Supplies the link target for the contractor label, built from the current client id.
        return EntityTypeAndId.Create<Client>(Model.ClientId);
      }
    }

    public bool ContractorCanWrite
    {
      get
      {
        return !Model.IsCreated();
      }
    }

    [UIString(UIStringType.Description)]
    [UILayout(4, ColumnSpan = 2)]
    public string Description
    {
      get
      {
        return Model.Description;
      }
      set
      {
        SetValue(() => Model.Description, v => Model.Description = v, value);
      }
    }

    public bool DescriptionCanWrite
    {
      get
      {
        return !Model.IsCreated();
      }
    }

    [UILayout(5, ColumnSpan = 2)]
    [UINumeric(DecimalPlacesProperty = nameof(DecimalPlaces), UnitProperty = nameof(UnitCode))]
    public decimal Remained
    {
      get
      {
        return Model.Remained;
      }
      set
      {
        SetValue(() => Model.Remained, v => Model.Remained = v, value);
      }
    }

    public bool RemainedCanWrite
    {
      get
      {
        // The remaining amount is derived by the system and is never edited here.
        return false;
      }
    }

    public bool RemainedCanRead
    {
      get
      {
        return Model.IsCreated();
      }
    }

    /// <summary>
    /// Lookup over all bank registers, snapshotted at construction without the visibility setting
    /// applied. Lookup returns the items whose Id equals one of the given keys, compared with
    /// object equality, so keys must be boxed ints to match.
    /// </summary>
    public class CustomLookup : IItemLookup
    {
      public ReadOnlyCollection<RegisterModelVM> Items { get; }

      public CustomLookup()
      {
        this.Items = new System.Collections.ObjectModel.ReadOnlyCollection<RegisterModelVM>(
          UnitOfWork.Instance.BankRegisterRepository.GetList().Select(x => new RegisterModelVM(
            new RegisterModel { Id = x.Id.GetValueOrDefault(), DisplayName = x.Code })).ToList());
      }

      public IList<object> Lookup(IList<object> keys)
      {
        return Items.Where(x => keys.Contains(x.Id)).Cast<object>().ToList();
      }
    }
  }


  /// <summary>
  /// Plain id and display-text pair used as the item type of the registry and payment-form
  /// dictionaries.
  /// </summary>
  public class RegisterModel
  {
    public int Id
    {
      get;
      set;
    }

    public string DisplayName
    {
      get;
      set;
    }
  }
}
