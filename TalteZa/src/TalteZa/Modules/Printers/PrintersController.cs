/*
 * Holds the commands for the printer list. Add opens a dialog on a new, empty Printer entity and
 * refreshes the list when the dialog returns a non-null result; Delete removes the focused printer
 * after the user confirms.
 */
using System;
using ELMEVEX.Data;
using Allaren.Data;
using TalteZa.Entities;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.Resources;
using TalteZa.UI.Controllers;
using Allaren.Resources;
using Allaren.UI;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using ELMEVEX.UI.ComponentModel;

namespace TalteZa.Modules.Printers
{
    [UIHotMenu(nameof(Add))]
    public class PrintersController : ListController
    {
        #region commands

        [UIIcon(typeof(AppIcons), nameof(AppIcons.Add))]
        [UIStyle(BackgroundColor = nameof(DictionaryColors.Red))]
        [UIBrowsable(false)]
        public void Add(PrintersVM vm)
        {
            VendoUIManager.ShowDialog(new PrinterVM(new Entities.Printer()), null, x =>
           {
               if (x != null)
                   vm.Refresh();
           }
            );
        }

        [UIIcon(typeof(AppIcons), nameof(AppIcons.Delete))]
        [UIStyle(BackgroundColor = nameof(DictionaryColors.Red))]
        [UIAction(IsPrimary = true, ContextMember = nameof(PrintersVM.Items))]
        [UIBrowsable(false)]
        public async void Delete(PrintersVM vm)
        {
            try
            {
                // Nothing happens unless the focused item is a PrinterListItemVM and the
                // confirmation resolves true; the delete sends a Printer that carries only the Id.
                // Errors from the confirmation or the delete go to TryShowException, since an
                // async void method has no caller to observe them.
                if (vm.FocusedItem is PrinterListItemVM printer && await VendoUIManager.ShowConfirmation("Czy na pewno usunąć?", ""))
                {
                    CentralUnitOfWork.PrinterRepository.Delete(new Printer { Id = printer.Id });
                    vm.Refresh();
                }
            }
            catch (Exception exc)
            {
                VendoUIManager.TryShowException(this, exc);
            }
        }
        #endregion
    }
}
