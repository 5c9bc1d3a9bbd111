/*
 * Adds page commands that copy, edit and delete the application shortcut tied to the current page.
 * Each command has a matching Can method that allows it only in design mode while online. Edit and
 * delete work through the view model's RelatedApplicationShortcutId. After a change, they reload
 * the main window's menu and then its view, so the menu and the page show the changed shortcut.
 */
using System;
using Allaren.Data.Repositories;
using System.Threading.Tasks;
using Allaren;
using Allaren.Utils;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Framework;
using Vendo.API.DTO;
using Allaren.Data.Entities;
using Allaren.UI.ViewModels;
using Allaren.Data;
using FenraNix.UI.Controls;
using Allaren.Data.Filters.Common;
using Allaren.Data.Filters;
using Allaren.Data.Entities.Common;
using Allaren.UI.Forms;
using Allaren.UI.EntityUI;
using Allaren.Modules.ApplicationShortcuts.Data.Repositories;
using System.ComponentModel;
using TalteZa.Modules.Documents.Logic;

namespace Allaren.UI.Controllers
{
    public class VendoPageController : VendoBaseController
    {
        [UICommand(Order = 998), UIGroup("GroupProject")]
        [UIIcon(AwesomeIcons.Star, "Yellow")]
        [DisplayName("Kopiuj zakładkę")]
        public virtual async Task CreateShortcut(VendoPageVM vm)
        {
            CardManager.ShowCreateApplicationShortcutCard(vm);
        }
        /// <summary>
        /// Allows copying only when the view model implements IViewWithAddress with a non-empty
        /// Address; a page without an address cannot be saved as a shortcut.
        /// </summary>
        public virtual IUICommandStatus CanCreateShortcut(VendoPageVM vm)
        {
            return CreateStatus(VendoAppContext.DesignModeEnabled && VendoAppContext.IsOnline && vm is global::TalteZa.UI.ViewModels.IViewWithAddress va && !string.IsNullOrEmpty(va.Address));
        }

        [UICommand(Order = 998), UIGroup("GroupProject")]
        [UIIcon(AwesomeIcons.Edit, "Blue")]
        [DisplayName("Edytuj zakładkę")]
        public virtual async Task EditShortcut(VendoPageVM vm)
        {
            // Value throws if the id is null; CanEditShortcut allows the command only when the id
            // has a value.
            await VendoEntityUIManager.ShowAsync(TypDanychRekordu.SkrotAplikacji, vm.RelatedApplicationShortcutId.Value);
            // The menu is reloaded before the view, so edits to the shortcut's name or placement
            // show up in the menu as well as on the page.
            await VendoApp.MainWindow.ReloadMenu();
            await VendoApp.MainWindow.ReloadView(true);

        }
        public virtual IUICommandStatus CanEditShortcut(VendoPageVM vm)
        {
            return CreateStatus(VendoAppContext.DesignModeEnabled && VendoAppContext.IsOnline && vm.RelatedApplicationShortcutId.HasValue);
        }

        [UICommand(Order = 998), UIGroup("GroupProject")]
        [UIIcon(AwesomeIcons.Trash, "Red")]
        [DisplayName("Usuń zakładkę")]
        public virtual async Task DeleteShortcut(VendoPageVM vm)
        {
            // If the user declines the confirmation, the method returns before anything is deleted
            // or reloaded.
            if (!await VendoUIManager.ShowConfirmation("Czy na pewno usunąć?"))
                return;

            // Deletes by id through the shortcut repository; CanDeleteShortcut requires the id to
            // be set.
            await VendoUnitOfWork.Instance.GetRepository<IApplicationShortcutRepository>().Delete(vm.RelatedApplicationShortcutId.Value);
            await VendoApp.MainWindow.ReloadMenu();
            await VendoApp.MainWindow.ReloadView(true);
        }
        public virtual IUICommandStatus CanDeleteShortcut(VendoPageVM vm)
        {
            return CreateStatus(VendoAppContext.DesignModeEnabled && VendoAppContext.IsOnline && vm.RelatedApplicationShortcutId.HasValue);
        }
    }
}
