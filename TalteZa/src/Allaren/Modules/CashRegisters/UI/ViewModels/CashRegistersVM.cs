/*
 * Lists cash documents with an optional filter by register and date range. The report source maps
 * the list's filter, when it is a CashRegisterListsFilter, to the repository's filter type, and
 * passes null otherwise. The filter exists only when the app was online at construction, and is
 * then created in InitializeAsync through ReInitializeFilters. Entering a row opens the document
 * and refreshes the list afterwards. The nested FilterVM offers cash-type registers, default ones
 * only when the visibility setting is 0, and preselects the default register from settings.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Allaren.Data;
using Allaren.Data.Settings;
using Allaren.Framework;
using Allaren.API.DTO.Platnosci;
using Allaren.Data.Entities.Core;
using Allaren.Modules.CashRegisters.Data.Entities;
using Allaren.Modules.CashRegisters.Data.Models;
using Allaren.Modules.CashRegisters.Data.Repositories;
using Allaren.Modules.CashRegisters.UI.Controllers;
using Allaren.Modules.Profiles.Logic;
using Allaren.UI.EntityUI;
using Allaren.UI.ViewModels;
using FenraNix.UI;
using FenraNix.UI.Annotations;

namespace Allaren.Modules.CashRegisters.UI.ViewModels
{
    [UIController(typeof(CashRegistersController))]
    public class CashRegistersVM : ListVM, IInitializeAsync
    {
        /// <summary>
        /// Set once in the constructor from the online state.
        /// </summary>
        private bool CanFilter { get; set; }


        [System.Obsolete("Initalize using AllarenAsyncClassFactory", true)]
        public CashRegistersVM() : base(true)
        {
            Initialize();
            // A missing date range gives null start and end; with no filter at all the repository
            // gets null in place of the filter.
            Items = new Allaren.Collections.ObjectModel.ReportSource<CashRegisterListItemModel, CashRegistersItemVM>(x => AllarenUnitOfWork.Instance.GetRepository<ICashRegisterRepository>().GetCashRegisterList(x, Filter?.Filter is CashRegisterListsFilter f ? new TalteZa.Models.CashRegisters.CashRegisterListsFilter { RegistryId = f.RegistryId, Start = f.DateRange?.GetInterval().Start, End = f.DateRange?.GetInterval().End } : null), x => new CashRegistersItemVM(x));

            EnterAction = async () =>
            {
                await AllarenEntityUIManager.ShowAsync<CashRegister>(FocusedItemKey);
                // Refreshes after the window closes whether or not anything was saved.
                TryRefresh(true);
            };
        }

        public async Task InitializeAsync()
        {
            await ReInitializeFilters();
        }

        public override async Task ReInitializeFilters()
        {
            // Offline the filter stays unset, so the list loads without one.
            if (CanFilter)
                Filter = await AllarenAsyncClassFactory.Create<FilterVM>(x => x.SetInitializationParameters(this));
        }

        public override bool PersistListSettings => true;


        private void Initialize()
        {
            CanFilter = AllarenAppContext.IsOnline;
        }

        [UIIcon(IconProperty = nameof(Icon))]
        private class FilterVM : Allaren.UI.ViewModels.FilterVM<CashRegisterListsFilter>, IInitializeAsync
        {
            /// <summary>
            /// Read by InitializeAsync to choose between default-only and all cash registers.
            /// </summary>
            private int CashRegisterVisibility { get; set; }


            [UILayout(0)]
            [UIDictionary(nameof(Registers), AllowNull = true, ValueMember = nameof(RegisterModel.Id), DisplayMember = nameof(RegisterModel.DisplayName))]
            [System.ComponentModel.DisplayName("Rejestr")]
            public int? Registry
            {
                get => Model.RegistryId;
                set => this.SetValue(() => Model.RegistryId, v => Model.RegistryId = v, value);
            }
            [UIBrowsable(false)]
            public IList<RegisterModel> Registers => _registers;

            [UILayout(1)]
            [System.ComponentModel.DisplayName("Okres od")]
            public DateTimeRange DateRange
            {
                // A missing range is shown as the default DateTimeRange value.
                get => Model.DateRange.GetValueOrDefault();
                set => this.SetValue(() => Model.DateRange, v => Model.DateRange = v, value);
            }

            private IList<RegisterModel> _registers;

            [System.Obsolete("Initalize using AllarenAsyncClassFactory", true)]
            public FilterVM()
            {
            }

            public Task SetInitializationParameters(ListVM listVM)
            {
                // Registers the filter with the owning list under this fixed key.
                return SetInitializationParameters("CashRegisterFilter", listVM);
            }

            public override async Task InitializeAsync()
            {
                await base.InitializeAsync();

                var registers = AllarenUnitOfWork.Instance.GetRepository<IBankRegisterRepository>().GetList();

                CashRegisterVisibility = (int)AllarenSettingsManager.Current.CashRegisterVisibility;
                // Only cash-type registers are offered; visibility 0 keeps just the default ones.
                if (CashRegisterVisibility == 0)
                {

                    _registers = registers
                        .Where(x => x.EType == eTypBankKasa.Kasa && x.IsDefault)
                        .Select(x => new RegisterModel {Id = x.Id.GetValueOrDefault(), DisplayName = x.Code}).ToList();
                }
                else
                {
                    _registers = registers.Where(x => x.EType == eTypBankKasa.Kasa).Select(x => new RegisterModel { Id = x.Id.GetValueOrDefault(), DisplayName = x.Code }).ToList();
                }

                // Runs after the register list is built, so the default register preselected here
                // can already be found among the choices.
                Initialize();
            }

            private void Initialize()
            {
                CashRegisterVisibility = (int)AllarenSettingsManager.Current.CashRegisterVisibility;
                // The default register from settings may be null, which the field accepts since it
                // allows null.
                Registry = AllarenSettingsManager.Current.DefaultCashRegister;
            }
        }


    }
}
