/*
 * Saves and restores a view model's layout state when its view opens and closes. LoadState and
 * ActionOnViewClosing first pass the same gate: they skip page view models that are not report
 * view models, and they skip mobile and web platforms. With no signed-in profile, the state goes
 * to a JSON file in the layouts directory, and only on WinForms. With a profile, it is stored in
 * the layout repository under a container id built from the user's id. Any exception raised inside
 * either path is caught and dropped.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Allaren.Data;
using Allaren.Data.Repositories;
using Allaren.Modules.Profiles.Logic;
using Allaren.Modules.Reports;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.UI.Helpers
{
    public class LayoutManager : LayoutManagerBase
    {
        #region Constructor

        protected internal LayoutManager(IViewModelWithSettings vm, Action<IDictionary<string, object>> resetStateContainerDelegate) : base(vm, resetStateContainerDelegate)
        {

        }

        #endregion


        #region Public methods

        public async Task LoadState()
        {
            // Page view models are left out unless they are also report view models, so a view
            // model that is both still gets its layout handled.
            if ((VM is AllarenPageVM && !(VM is ReportVM)) == true) return;

            try
            {
                if ((AllarenAppPlatform.Current.IsMobile || AllarenAppPlatform.Current.IsWeb) == true) return;
                // Without a profile there is no user id to key the container, so the file store is
                // used instead.
                if (ProfileManager.Instance.Profile == null)
                {
                    ResetStateContainerDelegate(LaodStateFromFile());
                    return;
                }

                // Item1 of the returned tuple is the repository key, derived from the User variant
                // plus the user id.
                var containerId = GetContainerId(new LayoutInfo(ListLayoutVariants.User, (long)ProfileManager.Instance.Profile.AllarenUserID.Value)).Item1;
                var state = await AllarenUnitOfWork.Instance.GetRepository<ILayoutRepository>().GetValue<IDictionary<string, object>>(containerId);
                // If nothing is stored, the view is reset to an empty dictionary rather than to
                // null.
                ResetStateContainerOnView(state ?? new Dictionary<string, object>());
            }
            catch (Exception) { }
        }

        public async Task ActionOnViewClosing()
        {
            if ((VM is AllarenPageVM && !(VM is ReportVM)) == true) return;

            try
            {
                if ((AllarenAppPlatform.Current.IsMobile || AllarenAppPlatform.Current.IsWeb) == true) return;
                if (ProfileManager.Instance.Profile == null)
                {
                    SaveStateToFile(StateContainer);
                    return;
                }

                // Saving a copy means the key removal below leaves the live container untouched; a
                // null container is saved as empty.
                var state = StateContainer != null ? new Dictionary<string, object>(StateContainer) : new Dictionary<string, object>();
                // The list layout entry is dropped from what is written here, so it never lands in
                // the per-user container.
                if ((VM as IListViewModelWithSettings) is IListViewModelWithSettings vmList && !string.IsNullOrEmpty(vmList.ListLayoutKey))
                    state.Remove(vmList.ListLayoutKey);
                // This uses the same key inputs as LoadState, so a value saved here is read back
                // there.
                var containerId = GetContainerId(new LayoutInfo(ListLayoutVariants.User, (long?)ProfileManager.Instance.Profile.AllarenUserID)).Item1;
                AllarenUnitOfWork.Instance.GetRepository<ILayoutRepository>().SetValue<IDictionary<string, object>>(containerId, state);
            }
            catch (Exception) { }
        }

        /// <inheritdoc />
        public IUICommandStatus CanShowLoadListLayoutMenu()
        {
            // Both list-layout menu commands report unavailable and hidden for this manager.
            return UICommandStatus.UnavailableHidden;
        }

        /// <inheritdoc />
        public IUICommandStatus CanShowSaveListLayoutMenu()
        {
            return UICommandStatus.UnavailableHidden;
        }

        #endregion


#region LoadSaveFromFileMethods

        private string GetStateFileName()
        {
            // For example, a container id of orders gives orders.json inside the platform's
            // layouts directory.
            return System.IO.Path.Combine(AllarenAppPlatformCore.Current.LayoutsDirectory, StateContainerId + ".json");
        }

        private IDictionary<string, object> LaodStateFromFile()
        {
            // Other platforms, or a missing file, yield an empty state rather than null.
            if (AllarenAppPlatformCore.Current.PlatformType != AllarenAppPlatformTypes.WinForms) return new Dictionary<string, object>();
            var fileName = GetStateFileName();
            return System.IO.File.Exists(fileName) ? AllarenJsonSerializer.FromFile<IDictionary<string, object>>(fileName) : new Dictionary<string, object>();
        }

        private void SaveStateToFile(IDictionary<string, object> state)
        {
            // Saving does nothing outside WinForms, which matches the load side.
            if (AllarenAppPlatformCore.Current.PlatformType != AllarenAppPlatformTypes.WinForms) return;

            var fileName = GetStateFileName();
            AllarenJsonSerializer.ToFile(state, fileName);
        }
        #endregion
    }
}
