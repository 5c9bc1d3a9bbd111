/*
 * Supplies the UI actions for the application shortcuts list and for the shortcut groups list.
 * Each action reads the list view model's focused item and opens a dialog built on a view model
 * for it, passing a callback that refreshes the list. Deletes ask for confirmation first and then
 * call the shared unit-of-work repositories. The two controllers follow the same pattern and
 * differ only in their item, dialog and repository types.
 */
using System;
using Allaren.UI;
using ELMEVEX.UI.Attributes;
using TalteZa.Data;
using TalteZa.Modules.ApplicationShortcuts.ViewModels;
using TalteZa.Resources;
using TalteZa.UI.Controllers;
using ELMEVEX.UI;

namespace TalteZa.Modules.ApplicationShortcuts.Controllers
{
    [UIController]
    [UIDisplay(typeof(Names))]
    [UINavigationMenu(nameof(EditGroups))]
    public class ApplicationShortcutsController : ListController
    {
        [UIStyle(BackgroundColor = nameof(AppColor.Orange))]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Edit))]
        [UIAction(ContextMember = nameof(ApplicationShortcutsVM.Items), IsPrimary = true)]
        public void Edit(ApplicationShortcutsVM vm)
        {
            // If nothing is focused, or the focused item is not a shortcut row, the action ends
            // silently, so it does nothing on an empty list.
            if (vm.FocusedItem == null)
                return;

            if (!(vm.FocusedItem is ApplicationShortcutListItemVM model))
                return;

            // model.Model.Model unwraps the list row to the entity being edited, and the callback
            // refreshes the list so the edits appear.
            AllarenUIManager.ShowDialog(new ApplicationShortcutVM(model.Model.Model), null, w => vm.Refresh());
        }

        [UIStyle(BackgroundColor = nameof(AppColor.Red))]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Delete))]
        [UIAction(ContextMember = nameof(ApplicationShortcutsVM.Items), IsPrimary = true)]
        public async void Delete(ApplicationShortcutsVM vm)
        {
            try
            {
                if (vm.FocusedItem == null)
                    return;

                if (!(vm.FocusedItem is ApplicationShortcutListItemVM itemVM))
                    return;

                // The delete and the refresh run only when the confirmation returns true.
                if (await AllarenUIManager.ShowConfirmation("Czy na pewno usunąć?", ""))
                {
                    UnitOfWork.Instance.ApplicationShortcutRepository.Delete(itemVM.Model.Model);
                    // The refresh follows the repository delete so the removed row disappears from
                    // the list.
                    vm.Refresh();
                }
            }
            catch (Exception e)
            {
                AllarenUIManager.TryShowException(this, e);
            }
        }

        /// <summary>
        /// The UIBrowsable(false) attribute keeps this action out of the browsable set, but the
        /// class's UINavigationMenu attribute still names it.
        /// </summary>
        [UIBrowsable(false)]
        [UIStyle(BackgroundColor = nameof(AppColor.Blue))]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Layers))]
        public void EditGroups(ApplicationShortcutsVM vm)
        {
            AllarenUIManager.ShowDialog(new ApplicationShortcutsGroupsVM(), null, w => vm.Refresh());
        }

        [UIStyle(BackgroundColor = nameof(AppColor.Red))]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Add))]
        public void AddFromPredefinedShortcuts(ApplicationShortcutsVM vm)
        {
            // Opens the picker of predefined shortcuts and refreshes this list through the
            // callback.
            AllarenUIManager.ShowDialog(new PredefinedShortcutsVM(), null, w => vm.Refresh());
        }
    }

    /// <summary>
    /// Manages the group list with the same focused-item, dialog and confirmation pattern as the
    /// shortcut list.
    /// </summary>
    [UINavigationMenu(nameof(Clear))]
    [UIHotMenu(nameof(Add))]
    [UIDisplay(typeof(Names))]
    public class ApplicationShortcutsGroupsController : ListController
    {
        [UIStyle(BackgroundColor = nameof(AppColor.Red))]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Add))]
        public void Add(ApplicationShortcutsGroupsVM vm)
        {
            // A new, empty group entity goes into the editor, so the same dialog serves for both
            // creating and editing.
            AllarenUIManager.ShowDialog(new ApplicationShortcutGroupVM(new TalteZa.Entities.ApplicationShortcutGroup()), null, w => vm.Refresh());
        }

        [UIStyle(BackgroundColor = nameof(AppColor.Orange))]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Edit))]
        [UIAction(ContextMember = nameof(ApplicationShortcutsGroupsVM.Items), IsPrimary = true)]
        public void Edit(ApplicationShortcutsGroupsVM vm)
        {
            if (vm.FocusedItem == null)
                return;

            if (!(vm.FocusedItem is ApplicationShortcutGroupListItemVM model))
                return;

            AllarenUIManager.ShowDialog(new ApplicationShortcutGroupVM(model.Model.Model), null, w => vm.Refresh());
        }

        [UIStyle(BackgroundColor = nameof(AppColor.Red))]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Delete))]
        [UIAction(ContextMember = nameof(ApplicationShortcutsGroupsVM.Items), IsPrimary = true)]
        public async void Delete(ApplicationShortcutsGroupsVM vm)
        {
            try
            {
                if (vm.FocusedItem == null)
                    return;

                if (!(vm.FocusedItem is ApplicationShortcutGroupListItemVM itemVM))
                    return;

                if (await AllarenUIManager.ShowConfirmation("Czy na pewno usunąć?", ""))
                {
                    // The delete uses the group repository and otherwise follows the shortcut
                    // delete step by step.
                    UnitOfWork.Instance.ApplicationShortcutGroupRepository.Delete(itemVM.Model.Model);
                    vm.Refresh();
                }
            }
            catch (Exception e)
            {
                AllarenUIManager.TryShowException(this, e);
            }
        }
    }
}
