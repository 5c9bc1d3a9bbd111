/*
 * Adds a delete action to the settlement list. It asks the user to confirm, deletes the focused
 * settlement by id through the shared unit of work, and then refreshes the list and the parent
 * cash register view.
 */
using System;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Allaren.Data;
using TalteZa.Entities;
using TalteZa.Modules.CashRegisters.ViewModels;
using TalteZa.Modules.Documents.Logic;
using TalteZa.UI.Controllers;
using Allaren.UI;

namespace TalteZa.Modules.CashRegisters.Controllers
{
    public class SettlementsController : ListEntityController<Settlement>
    {
        /// <summary>
        /// The action is bound to the Items member of the view model and shown as the primary red
        /// delete button.
        /// </summary>
        [UIIcon(typeof(AppIcons), "Delete"), UIStyle(BackgroundColor = "Red"), UIAction(IsPrimary = true, ContextMember = nameof(SettlementsVM.Items))]
        public async void Delete(SettlementsVM vm)
        {
            try
            {
                // Nothing happens when no item is focused or when the focused item is not a
                // SettlementsItemVM.
                if (vm.FocusedItem is SettlementsItemVM doc)
                {
                    if (await VendoUIManager.ShowConfirmation("Czy na pewno usunąć rozliczenie?", ""))
                    {
                        // The entity passed to Delete has only its Id set.
                        Data.UnitOfWork.Instance.SettlementRepository.Delete(new Entities.Settlement
                        {
                            Id = doc.Id
                        });
                        vm.Refresh();
                        // When there is no parent, only the list itself is refreshed.
                        vm.CashRegisterParent?.RefreshModel();
                    }
                }
            }
            catch (Exception ex)
            {
                // Because the method is async void, an exception cannot reach a caller, so it is
                // shown to the user here.
                VendoUIManager.TryShowException(this, ex);
            }
        }
    }
}
