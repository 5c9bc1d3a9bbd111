/*
 * List view model for cash register documents. Items are loaded through a ReportSource that passes
 * the search text and the current typed filter to the repository. Enter opens the card of the
 * focused item and reloads the list through WhenNotNull. The filter view model exists only when
 * the application is online. The nested FilterVM maps the registry choice and the date range onto
 * CashRegisterListsFilter, defaults the registry from the settings, and clears both on reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allaren.API.DTO.Common;
using Allaren.API.DTO.Platnosci;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Entities;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Modules.CashRegisters.Controllers;
using TalteZa.Modules.Documents.Logic;
using TalteZa.UI.Enums;
using TalteZa.UI.ViewModels;
using Allaren.UI;
using Allaren.UI.ViewModels;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;

namespace TalteZa.Modules.CashRegisters.ViewModels
{
    [UIController(typeof(CashRegistersController))]
    public class CashRegistersVM : ListVM
    {
        private class FilterVM : Lite.UI.ViewModels.FilterVM<Models.CashRegisters.CashRegisterListsFilter>, IFilterWithDateTimeRange
        {
            private FilterIntervalVM _filterIntervalVM;
            private IList<RegisterModel> _registers;

            [UILayout(0)]
            [UIDictionary("Registers", AllowNull = true, ValueMember = nameof(RegisterModel.Id),
                DisplayMember = nameof(RegisterModel.DisplayName))]
            public int? Registry
            {
                // A null registry id is allowed here, unlike in the header.
                get { return Model.RegistryId; }
                set { SetValue(() => Model.RegistryId, (v) => Model.RegistryId = v, value); }
            }

            [UIBrowsable(false)]
            public IList<RegisterModel> Registers
            {
                get
                {
                    // Cached on first read. Only registers of type Kasa are offered; a visibility
                    // of 0 further limits them to default ones. The result is not sorted, so the
                    // repository order is kept.
                    if (_registers == null)
                    {
                        var visibility = SettingsManager.Current.CashRegisterVisibility;
                        var cashRegisters = UnitOfWork.Instance.BankRegisterRepository.GetList();
                        if (visibility == 0)
                        {
                            _registers = cashRegisters
                            .Where(x => x.EType == eTypBankKasa.Kasa && x.IsDefault)
                            .Select(x => new RegisterModel() { Id = x.Id.GetValueOrDefault(), DisplayName = x.Code})
                            .ToList();
                        }
                        else
                        {
                            _registers = cashRegisters
                            .Where(x => x.EType == eTypBankKasa.Kasa)
                            .Select(x => new RegisterModel() { Id = x.Id.GetValueOrDefault(), DisplayName = x.Code })
                            .ToList();
                        }
                    }

                    return _registers;
                }
            }

            [UILayout(1)]
            public FilterIntervalVM FilterIntervalVM { get; }

            [UIBrowsable(false)]
            public FilterDateTimeRange DateTimeRange
            {
                // The getter builds a new range on each call, and a null Start or End becomes
                // default(DateTime). The setter copies every part back into the model.
                get => new FilterDateTimeRange()
                {
                    DateTimePart = Model.DateTimePart,
                    Offset = Model.DateTimeOffset,
                    Start = Model.Start.GetValueOrDefault(),
                    End = Model.End.GetValueOrDefault(),
                    IsInfinityStart = Model.IsInfinityStart
                };
                set
                {
                    Model.Start = value.Start;
                    Model.End = value.End;
                    Model.DateTimePart = value.DateTimePart;
                    Model.DateTimeOffset = value.Offset;
                    Model.IsInfinityStart = value.IsInfinityStart;
                }
            }

            public FilterVM() :
                base("CashRegisterFilter")
            {
                // The registry is seeded from the configured default cash register before the
                // interval view model is bound to this filter.
                Registry = SettingsManager.Current.DefaultCashRegister;
                FilterIntervalVM = new FilterIntervalVM(this);
            }

            protected override void ClearCore()
            {
                // Clearing leaves the registry empty and does not restore the default from the
                // settings.
                Registry = null;
                FilterIntervalVM.IntervalKind = null;
            }
        }

        public CashRegistersVM() :
            base(true)
        {
            // The filter is read on each load, so changes to it take effect on the next load. When
            // offline, Filter is null and the repository receives a null typed filter.
            Items = new ReportSource<CashRegisterListItemModel, CashRegistersItemVM>(filter => UnitOfWork.Instance.CashRegisterRepository.GetCashRegisterList(filter, Filter?.Filter as Models.CashRegisters.CashRegisterListsFilter),
                x => new CashRegistersItemVM(x));
            EnterAction = () =>
            {
                // Opens the card for the focused key and hands its result to WhenNotNull with
                // Refresh.
                CardManager.ShowCard<CashRegister>(FocusedItemKey, (x) => x.WhenNotNull(Refresh));
            };

            if (AppContext.IsOnline)
            {
                // The filter, and with it the registry dictionary, is created only online.
                Filter = new FilterVM(); 
            }
        }
    }
}
