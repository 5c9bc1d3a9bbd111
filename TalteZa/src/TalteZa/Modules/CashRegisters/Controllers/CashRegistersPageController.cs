/*
 * Commands for the cash register list page. They create a contribution (KP) or draw (KW) document
 * for the registry currently chosen in the list filter, and reload the list through WhenNotNull on
 * the card's result. They also open a current-state dialog for that registry, which is available
 * only online.
 */
using System;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using TalteZa.Entities;
using TalteZa.Modules.CashRegisters.ViewModels;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Models.CashRegisters;
using TalteZa.Resources;
using TalteZa.UI.Controllers;
using TalteZa;
using Allaren.UI;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.CashRegisters.Controllers
{
    [UIHotMenu("AddKW", "AddKP")]
    [UINavigationMenu("Filter")]
    [UIDisplay(typeof(Names))]
    public class CashRegistersPageController : ListAllEntityController<CashRegister>
    {
        [UIBrowsable(false), UIIcon(typeof(AppIcons), "Add"), UIStyle(BackgroundColor = "Green")]
        public void AddKP(CashRegisterPageVM vm)
        {
            // The null-conditional chain yields a null registry when the page has no list, no
            // filter, or a filter of another type, so the card starts without a preset registry.
            var filter = vm.CashRegisters?.Filter?.Filter as CashRegisterListsFilter;
            // The type is fixed to Contribution; AddKW differs only in using Draw.
            CardManager.ShowCreateCashRegisterCard(eCashRegisterType.Contribution, filter?.RegistryId, x => x.WhenNotNull(t =>
            {
                vm.CashRegisters.Refresh();
            }));
        }

        [UIBrowsable(false), UIIcon(typeof(AppIcons), "Minus"), UIStyle(BackgroundColor = "Red")]
        public void AddKW(CashRegisterPageVM vm)
        {
            var filter = vm.CashRegisters?.Filter?.Filter as CashRegisterListsFilter;
            CardManager.ShowCreateCashRegisterCard(eCashRegisterType.Draw, filter?.RegistryId, x => x.WhenNotNull(t =>
            {
                vm.CashRegisters.Refresh();
            }));
        }

        public void CurrentState(CashRegisterPageVM vm)
        {
            var filter = vm.CashRegisters?.Filter?.Filter as CashRegisterListsFilter;
            // A null registry id is passed on unchanged when no filter is set.
            VendoUIManager.ShowDialog(new CashRegisterCurrentStateVM(filter?.RegistryId));
        }

        public IUICommandStatus CanCurrentState(CashRegisterPageVM vm)
        {
            // The current state needs the online connection.
            return CreateStatus(AppContext.IsOnline);
        }
    }
}
