using System;
using System.Linq;
using System.Threading.Tasks;
using Allaren.Modules.CashRegisters.Data.Models;
using Allaren.Modules.CashRegisters.UI.ViewModels;
using Allaren.UI;
using Allaren.UI.EntityUI;
using TalteZa.Entities;
using TalteZa.UI.Controllers;

namespace Allaren.Modules.CashRegisters.UI.Controllers
{
    /// <summary>
    /// The controller of the cash page (<see cref="CashRegisterPageVM"/>): a new deposit (KP) or withdrawal (KW) opens in its card, in the
    /// register of the list's filter (else of the settings), in PLN, by the signed-in employee; the list shows it once saved. The current
    /// state of the registers opens in a dialog.
    /// </summary>
    [UIHotMenu("AddKW", "AddKP")]
    [UINavigationMenu("Filter")]
    public class CashRegistersPageController : ListAllEntityController<CashRegister>
    {
        [UIBrowsable(false), UIIcon(typeof(AppIcons), "Add"), UIStyle(BackgroundColor = "Green")]
        public Task AddKP(CashRegisterPageVM vm) => Add(vm, eCashRegisterType.Contribution);

        [UIBrowsable(false), UIIcon(typeof(AppIcons), "Minus"), UIStyle(BackgroundColor = "Red")]
        public Task AddKW(CashRegisterPageVM vm) => Add(vm, eCashRegisterType.Draw);

        public Task CurrentState(CashRegisterPageVM vm)
        {
            var filter = vm.CashRegisters?.Filter?.Filter as CashRegisterListsFilter;
            return AllarenUIManager.ShowDialogAsync(new CashRegisterCurrentStateVM(filter?.RegistryId));
        }

        private static async Task Add(CashRegisterPageVM vm, eCashRegisterType type)
        {
            var filter = vm.CashRegisters?.Filter?.Filter as CashRegisterListsFilter;
            var register = new CashRegister
            {
                CreatorId = ProfileManager.Instance.Profile.AllarenUserID.Value,
                EType = type,
                EntryDate = DateTime.Now,
                CurrencyID = VendoDictionaries.GetCurrencies().FirstOrDefault(x => x.Code == "PLN").Id,
                RegistryId = filter?.RegistryId ?? VendoSettingsManager.Current.DefaultCashRegister ?? 0
            };

            var saved = await VendoEntityUIManager.ShowAsync(register);
            if (saved?.Id != null)
                vm.CashRegisters.TryRefresh(true);
        }
    }
}
