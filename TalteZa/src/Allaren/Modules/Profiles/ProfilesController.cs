/*
 * Supplies the commands for the ProfilesVM profile list. Each command method X is paired with
 * CanX, which returns its availability status. Add and Edit open a ProfileVM dialog and call
 * vm.Refresh from the dialog callback: Add passes a new Profile with flag true, and Edit passes
 * the stored entity with flag false. Delete asks for confirmation, removes the repository record
 * and refreshes the list. Enter hands control to the view model's own Enter, and Settings opens
 * the central settings page.
 */
using Allaren.UI.Controllers;
using System;
using ELMEVEX;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Allaren.Data;
using Allaren.Logic;
using Allaren.UI;
using Allaren.UI.ViewModels;
using TalteZa.Modules.Profiles.ViewModels;

namespace Allaren.Modules.Profiles
{
    [UIHotMenu(nameof(Add))]
    [UINavigationMenu(nameof(Settings))]
    class ProfilesController : VendoBaseController
    {
        [UIBrowsable(false)]
        public void Enter(ProfilesVM vm)
        {
            vm.Enter();
        }
        /// <summary>
        /// Returns AvailableHiddenStatus whatever the state of vm.
        /// </summary>
        public IUICommandStatus CanEnter(ProfilesVM vm)
        {
            return UICommandStatus.AvailableHiddenStatus;
        }

        [UIIcon(typeof(AppIcons), nameof(Add))]
        [UIStyle(BackgroundColor = "Red")]
        [UIBrowsable(false)]
        public void Add(ProfilesVM vm)
        {
            VendoUIManager.ShowDialog(new ProfileVM(new Profile(), true), null, x =>
            {
                vm.Refresh();
            });
        }
        /// <summary>
        /// Add is enabled only while vm.CanEditProfiles is true, and ProfilesVM leaves that false
        /// when it finds a profile to sign in to automatically.
        /// </summary>
        public IUICommandStatus CanAdd(ProfilesVM vm)
        {
            return CreateStatus(vm.CanEditProfiles);
        }

        [UIAction(IsPrimary = true, ContextMember = nameof(ProfilesVM.Items))]
        [UIIcon(typeof(AppIcons), nameof(Edit))]
        public void Edit(ProfilesVM vm)
        {
            var profileVm = vm.Selected;
            if (profileVm == null)
                return;
            // List rows carry only an ID and a display name, so the full entity is loaded by ID
            // before it is edited.
            var profile = CentralUnitOfWork.ProfileRepository.Get(profileVm.ID);
            VendoUIManager.ShowDialog(new ProfileVM(profile, false), null, x =>
            {
                vm.Refresh();
            });
        }
        public IUICommandStatus CanEdit(ProfilesVM vm)
        {
            return UICommandStatus.CreateStatus(vm.Selected != null);
        }


        [UIAction(IsPrimary = true, ContextMember = nameof(ProfilesVM.Items))]
        [UIIcon(typeof(AppIcons), nameof(Delete))]
        [UIStyle(BackgroundColor = "Red")]
        public async void Delete(ProfilesVM vm)
        {
            var profileVm = vm.Selected;
            if (profileVm == null)
                return;
            // If the user does not confirm, the method returns and nothing is deleted or
            // refreshed.
            if (!(await VendoUIManager.ShowConfirmation(null, "Czy na pewno usunąć profil?")))
                return;
            // The entity is loaded by ID again and that instance is passed to Delete; the list is
            // rebuilt afterwards so the removed row disappears.
            CentralUnitOfWork.ProfileRepository.Delete(CentralUnitOfWork.ProfileRepository.Get(profileVm.ID));
            vm.Refresh();
        }
        public IUICommandStatus CanDelete(ProfilesVM vm)
        {
            return CreateStatus(vm.Selected != null);
        }

        [UIIcon(typeof(AppIcons), nameof(Settings))]
        public void Settings(ProfilesVM vm)
        {
            VendoUIManager.ShowMainPage(new ProfileCentralSettingVM());
        }
    }
}
