/*
 * Loads, switches and saves the stored layout of a list or custom-settings view model. A layout
 * can belong to a user, a department or the company, and is kept in ILayoutRepository; there is
 * also a built-in default. LoadState resolves the layout into _currentModel and writes its control
 * state into the shared StateContainer under LayoutKey. The load and save menus built here create
 * items that call SwitchListLayout or SaveState. Each of those runs after
 * UICommand.SaveLayoutState() and keeps _currentModel and the LayoutInfo stored under
 * SelectedUserInfoKey in step. Permission flags and the private-list check decide which variants
 * are offered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Components;
using Vendo.API.DTO.Pracownicy.Uprawnienia;
using Vendo.API.DTO.Ustawienia;
using Vendo.Core;
using Allaren.Data;
using Allaren.Data.Entities;
using Allaren.Data.Helpers;
using Allaren.Data.Models.ViewModels;
using Allaren.Data.Repositories;
using Allaren.Framework;
using Allaren.Modules.ApplicationShortcuts.Logic;
using Allaren.Modules.Profiles.Logic;
using Allaren.UI.ViewModels;
using Allaren.UI.ViewModels.Displays;
using Allaren.Utils;
using Vendo.VendoDesktop.Data.ListItems;
using Allaren.UI.Helpers;

namespace Allaren.UI.Helpers
{
    /// <summary>
    /// Repository keys are triples of container id, owner type and object identifier string, so the
    /// same view can have one stored layout per user, per department and for the company.
    /// </summary>
    public class ListWorkspaceLayoutManager : LayoutManagerBase
    {
        /// <summary>
        /// StateContainer key holding the LayoutInfo last chosen or saved; LoadState reads it and
        /// GetCurrentLayout returns it.
        /// </summary>
        private const string SelectedUserInfoKey = "SelectedUserLayoutInfo";

        /// <summary>
        /// Null until TryIsPrivateList has run for a list view model; after that it caches the
        /// answer.
        /// </summary>
        private bool? _isPrivateList = default;
        /// <summary>
        /// Layout in use. LoadState reuses it when set, so a repository query happens only while it
        /// is null.
        /// </summary>
        LayoutModel _currentModel;

        /// <summary>
        /// Null when VM does not implement the interface, so every use goes through the
        /// null-conditional operator.
        /// </summary>
        public IViewModelWithCustomLayoutSettings CustomVM => VM as IViewModelWithCustomLayoutSettings;
        public IListViewModelWithSettings ListVM => VM as IListViewModelWithSettings;
        /// <summary>
        /// The list key wins when VM implements both interfaces; it is null when VM implements
        /// neither.
        /// </summary>
        public string LayoutKey => ListVM?.ListLayoutKey ?? CustomVM?.CustomLayoutKey;

        /// <summary>
        /// Callers outside the assembly cannot create this directly.
        /// </summary>
        protected internal ListWorkspaceLayoutManager(IViewModelWithSettings vm)
            : base(vm)
        { }

        /// <summary>
        /// Resolves the layout to show and publishes its control state to StateContainer and, for
        /// saved layouts, to the view model. Any exception is reported and leaves the default
        /// layout in place.
        /// </summary>
        public async Task LoadState()
        {
            // On mobile this throws instead of returning, so callers should check
            // LoadStateSupported first.
            if (!LoadStateSupported)
                throw new NotSupportedException();

            LayoutModel userLayout = null;

            try
            {
                userLayout = _currentModel;
                if (userLayout == null)
                {
                    LayoutInfo? userLayoutInfo = null;
                    // A stored selection is honoured only for users who may edit the interface or
                    // keep their own layout; otherwise the lookup ignores it.
                    if (CanEditInterface || CanHaveOwnListLayout)
                    {
                        if (StateContainer.TryGetValue(SelectedUserInfoKey, out var m) && m is LayoutInfo layoutInfo)
                            userLayoutInfo = layoutInfo;
                    }

                    // Example: a selection of Department with VariantId 7 builds the department
                    // key for 7. Any other selection, or none, uses the user's own department.
                    var departmentId = userLayoutInfo?.Variant == ListLayoutVariants.Department ? userLayoutInfo.Value.VariantId : VendoDepartmentId;

                    ((string, string, long?, ListLayoutVariants) container, UstawienieWlascicielTyp? ownerType, string identyfikatorObiektu)[] keyInfos =
                    {
                         (GetContainerId(new LayoutInfo(ListLayoutVariants.Department, departmentId)), UstawienieWlascicielTyp.Oddzial, departmentId?.ToString()),
                         (GetContainerId(new LayoutInfo(ListLayoutVariants.Company, VendoCompanyId)), UstawienieWlascicielTyp.Firma, VendoCompanyId?.ToString())
                    };

                    // Tuple form that matches the repository key list. Its order is department
                    // then company, and the user key is put first below when permitted, giving
                    // User, Department, Company.
                    var keys = keyInfos.Select(x => (x.container, x.ownerType, x.identyfikatorObiektu)).ToList();
                    if (CanHaveOwnListLayout || CanEditInterface)
                        keys.Insert(0, (GetContainerId(new LayoutInfo(ListLayoutVariants.User, VendoUserId)), UstawienieWlascicielTyp.Uzytkownik, VendoUserId?.ToString()));

                    // Move current user's on top
                    if (userLayoutInfo != null && userLayoutInfo.Value.Variant != ListLayoutVariants.Default)
                    {
                        // The match is by variant only. For Department the department key was
                        // already built from the selected VariantId above.
                        var selectedKey = keys.FirstOrDefault(x => x.Item1.Item4 == userLayoutInfo.Value.Variant);
                        // FirstOrDefault yields an all-default tuple when nothing matches, so any
                        // non-default member means a key was found. Example: a Company selection
                        // reorders the keys to Company, User, Department.
                        if (selectedKey.Item1 != (null, null, null, default(ListLayoutVariants)) || selectedKey.Item2 != null || selectedKey.Item3 != null)
                        {
                            keys.Remove(selectedKey);
                            keys.Insert(0, selectedKey);
                        }
                    }
                    else if (userLayoutInfo != null && (userLayoutInfo.Value.Variant == ListLayoutVariants.Default || userLayoutInfo.Value.VariantId == null))
                    {
                        // A stored Default selection gives the built-in layout, so the repository
                        // is not queried.
                        userLayout = LayoutModel.GetDefault();
                    }

                    if (userLayout == null)
                    {
                        // Queries all candidate keys and takes the layout of the first returned
                        // entry. When nothing comes back, the default is used below.
                        userLayout = (await VendoUnitOfWork.Instance
                                .GetRepository<ILayoutRepository>()
                                .GetValues<LayoutModel>(keys.Select(x => (x.Item1.Item1, x.ownerType, x.identyfikatorObiektu)).ToArray(), 1))
                            .Select(x => x.Item2).ToList()
                            .FirstOrDefault()?.Clone();
                    }
                }

                _currentModel = userLayout ?? LayoutModel.GetDefault();

                var info = _currentModel.Info;
                // The default layout stores no control state, so the entry is cleared and the view
                // model's container is not reset.
                if (info.Variant == ListLayoutVariants.Default)
                {
                    StateContainer[LayoutKey] = null;
                }
                else
                {
                    StateContainer[LayoutKey] = _currentModel.ControlState;
                    // The view model gets a new dictionary copied from StateContainer, not the
                    // same instance.
                    VM.ResetStateContainer(new Dictionary<string, object>(StateContainer));
                }

                // The `as` cast passes null when the stored state is not a string-keyed
                // dictionary.
                if (CustomVM?.PersistCustomLayoutSettings ?? false)
                    CustomVM?.CopyCustomSettingsToModel(StateContainer.TryGetValueDefault(LayoutKey) as IDictionary<string, object>);
            }
            catch (Exception ex)
            {
                // The original exception is kept as inner exception, and its message is appended
                // to the text shown.
                VendoUIManager.ShowException(this, new Exception("Błąd podczas wczytywania układu widoku " + ex.Message, ex));
                _currentModel = LayoutModel.GetDefault();
            }
        }

        /// <summary>
        /// No work is needed when the view closes; saving happens only through the save menu.
        /// </summary>
        public Task ActionOnViewClosing()
            => Task.CompletedTask;

        // Methods

        public IUICommandResult CreateLoadListLayoutMenu()
        {
            // Entries are added as User, then Department and Company, then Default. Default is
            // always added and always last.
            UIMenu menu = new UIMenu("Wczytywanie");
            
            if (CanHaveOwnListLayout || CanEditInterface)
            {
                menu.Add(CreateMenuItemForLoad(ListLayoutVariants.User));
            }
            
            // Shared department and company layouts are offered only to interface editors, and
            // only for lists not bound to a private page.
            if (CanEditInterface && !IsPrivateList)
            {
                if (VendoDepartmentId != null)
                {
                    menu.Add(CreateMenuItemForLoad(ListLayoutVariants.Department));
                }
                
                if (VendoCompanyId != null)
                {
                    menu.Add(CreateMenuItemForLoad(ListLayoutVariants.Company));
                }
            }
            
            menu.Add(CreateMenuItemForLoad(ListLayoutVariants.Default));
            
            return menu;
        }

        /// <summary>
        /// The load menu exists only in design mode, and only for users holding either layout
        /// permission.
        /// </summary>
        public IUICommandStatus CanShowLoadListLayoutMenu()
            => UICommandStatus.CreateAbsolute(VendoAppContext.DesignModeEnabled && (CanEditInterface || CanHaveOwnListLayout));

        public async Task<IUICommandResult> ShowSavedLayouts()
        {
            // Lists layouts for the company, every employee and every department. The picked item
            // is not used and the command result is null.
            await VendoUIManager.ShowSelectDialogAsync<SavedLayoutStateItemVM>(await VendoAsyncClassFactory.Create<LayoutsSelectDisplay>(x => x.SetInitializationParameters(PrepareKeys(l => GetContainerId(l).stateContainerId).ToArray())));

            return null;
        }

        // Save state
        public IUICommandResult CreateSaveListLayoutMenu()
        {
            return CreateSaveListLayoutMenuCore();
        }

        /// <summary>
        /// Hidden outside design mode or without any layout permission. A user who may only keep
        /// their own layout sees the command disabled while the default layout is active. This
        /// reads _currentModel, which LoadState sets.
        /// </summary>
        public IUICommandStatus CanShowSaveListLayoutMenu()
        {
            if (!ShowSafeButtonEnabled)
                return UICommandStatus.UnavailableHidden;

            if (!CanEditInterface && !CanHaveOwnListLayout)
                return UICommandStatus.UnavailableHidden;

            if (CanHaveOwnListLayout && !CanEditInterface)
            {
                if (_currentModel.Info.Variant == ListLayoutVariants.Default)
                {
                    return UICommandStatus.Unavailable;
                }
            }

            return UICommandStatus.Available;
        }

        /// <summary>
        /// Layout loading is switched off on mobile platforms.
        /// </summary>
        public bool LoadStateSupported => !VendoAppPlatform.Current.IsMobile;

        bool SkipAskingForSourceLayout => false;

        /// <summary>
        /// Makes the chosen layout current without writing it to the repository; only SaveState and
        /// the direct save path persist anything.
        /// </summary>
        private IUICommandResult SwitchListLayout(LayoutInfo selectedLayoutType)
        {
            return UICommand.Then(
                UICommand.SaveLayoutState(),
                async () =>
                {
                    // Only the container id of the key is needed here; the owner type comes from
                    // MapUserType and the identifier from VariantId.
                    var (keyString, _, _, _) = GetContainerId(selectedLayoutType);
                    string containerId = keyString;
                    LayoutModel newLayout = null;
                    bool useCurrentState = false;

                    UstawienieWlascicielTyp ownerType = MapUserType(selectedLayoutType.Variant);

                    await VendoUIManager.ShowProgressWindowAsync(this, "", async () =>
                    {
                        // Also runs for Default, where MapUserType gives the user owner type. Its
                        // result is not used on that branch.
                        newLayout = await VendoUnitOfWork.Instance.GetRepository<ILayoutRepository>().GetValue<LayoutModel>((containerId, ownerType, selectedLayoutType.VariantId != null ? selectedLayoutType.VariantId.Value.ToString() : null));
                    });

                    // Ask user which layout should be copied - but only when there is a possibility to copy something to (not when the new layout will be a default one)
                    if (!SkipAskingForSourceLayout && CanEditInterface && selectedLayoutType.Variant != ListLayoutVariants.Default && newLayout == null && await VendoUIManager.ShowConfirmation("Ten układ jeszcze nie istnieje. Czy wybrać źródłowy układ do skopiowania? W przeciwnym przypadku zostanie utworzony z aktualnego."))
                    {
                        // Offered only to interface editors, when the target is not Default and
                        // nothing is stored for it yet. Declining falls through to the
                        // current-state branch below.
                        var display = await VendoAsyncClassFactory.Create<LayoutsSelectDisplay>(x => x.SetInitializationParameters(PrepareKeys(l => GetContainerId(l).stateContainerId).ToArray()));

                        var selected = await VendoUIManager.ShowSelectDialogAsync<SavedLayoutStateItemVM>(display);
                        
                        // Closing the dialog without a choice leaves layout and state untouched.
                        if (selected == null)
                            return;

                        // Picking the default template means the current on-screen state becomes
                        // the new layout.
                        if (selected.Container.Info.Variant == ListLayoutVariants.Default)
                            useCurrentState = true;
                        else
                            newLayout = selected.Container.Clone();
                    }
                    // Fall back on the current state of layout when layout has not been found
                    else if (selectedLayoutType.Variant != ListLayoutVariants.Default && newLayout == null)
                        useCurrentState = true;

                    // Three outcomes: Default drops the stored control state; useCurrentState
                    // keeps the state already in StateContainer under the new LayoutInfo;
                    // otherwise the fetched or copied state replaces it.
                    if (selectedLayoutType.Variant == ListLayoutVariants.Default)
                    {
                        StateContainer.Remove(LayoutKey);
                        _currentModel = LayoutModel.GetDefault();
                    }
                    else if (useCurrentState)
                    {
                        _currentModel = new LayoutModel { Info = selectedLayoutType, ControlState = StateContainer.TryGetValueDefault(LayoutKey) };
                    }
                    else
                    {
                        // Writes null when newLayout is null, which clears the view's control
                        // state.
                        StateContainer[LayoutKey] = newLayout?.ControlState;
                        _currentModel = new LayoutModel { Info = selectedLayoutType, ControlState = newLayout?.ControlState };
                    }

                    // Recorded so a later LoadState after the model is reset, or GetCurrentLayout,
                    // returns this choice.
                    StateContainer[SelectedUserInfoKey] = _currentModel.Info;

                    if (CustomVM?.PersistCustomLayoutSettings ?? false)
                        CustomVM?.CopyCustomSettingsToModel(StateContainer.TryGetValueDefault(LayoutKey) as IDictionary<string, object>);
                });
        }

        /// <summary>
        /// Items carry a check icon when their variant is current. Department becomes a submenu
        /// with one entry per department, and only the current department is checked.
        /// </summary>
        private UIMenuItemBase CreateMenuItemForLoad(ListLayoutVariants variant)
        {
            var imageCheck = _currentModel?.Info.Variant == variant
                           ? AwesomeIcons.Check
                           : null;

            string caption = variant.GetDisplayName();

            if (variant == ListLayoutVariants.Department)
            {
                var menu = new UIMenu(imageCheck, caption);

                foreach (var department in VendoDictionaries.GetDepartments())
                {
                    // imageCheck is null unless the current variant is Department, so at most one
                    // department entry gets the icon.
                    menu.Add(new UIMenuItem(_currentModel?.Info.Variant == ListLayoutVariants.Department && department.Id == _currentModel?.Info.VariantId
                        ? imageCheck
                        : null, department.Name, () => SwitchListLayout(new LayoutInfo(variant, department.Id))));
                }

                return menu;
            }

            var container = GetContainerId(variant);
            // The variant id for non-department items comes from GetContainerId for the variant.
            return new UIMenuItem(imageCheck, caption, () => SwitchListLayout(new LayoutInfo(variant, container.variantId)));
        }

        /// <summary>
        /// Department gives a submenu of all departments. Its caption adds the current department's
        /// name when Department is the current variant, which casts VariantId to int and so needs
        /// it set.
        /// </summary>
        private UIMenuItemBase CreateMenuItemForSave(ListLayoutVariants variant, bool beginGroup = false)
        {
            var caption = variant.GetDisplayName();

            if (variant == ListLayoutVariants.Department)
            {
                var departmentMenu = variant != _currentModel.Info.Variant
                    ? new UIMenu(caption) { BeginGroup = beginGroup }
                    : new UIMenu(caption + " (" + VendoDictionaries.GetDepartment((int)_currentModel.Info.VariantId).Name + ")") { BeginGroup = beginGroup };

                foreach (var department in VendoDictionaries.GetDepartments())
                    departmentMenu.Add(new UIMenuItem(department.Name, () => SaveState(new LayoutInfo(variant, department.Id))));

                return departmentMenu;
            }

            var container = GetContainerId(variant);
            return new UIMenuItem(caption, () => SaveState(new LayoutInfo(variant, container.variantId))) { BeginGroup = beginGroup };
        }

        /// <summary>
        /// Persists the current view state under the given layout. Saving to the current layout
        /// updates _currentModel in place; saving elsewhere makes the new layout current.
        /// </summary>
        private IUICommandResult SaveState(LayoutInfo layout)
        {
            return UICommand.Then(
                UICommand.SaveLayoutState(),
                UICommand.BackgroundAction(async () =>
                {
                    if (CustomVM?.PersistCustomLayoutSettings ?? false)
                    {
                        // Custom settings from the view model replace the stored entry; when the
                        // view model returns null, the existing entry is kept.
                        StateContainer[LayoutKey] = CustomVM?.CopyCustomSettingsFromModel() ??
                                                    StateContainer.TryGetValueDefault(LayoutKey);
                    }

                    // Matching needs both variant and id. Example: current Department 3 and target
                    // Department 5 take the else branch and create a new model.
                    if (layout.Variant == _currentModel?.Info.Variant && layout.VariantId == _currentModel.Info.VariantId)
                    {
                        // When StateContainer has no entry, the previous control state is kept
                        // rather than saving null.
                        _currentModel.ControlState = StateContainer.TryGetValueDefault(LayoutKey) ?? _currentModel.ControlState;
                        await SaveStateCore(_currentModel);
                    }
                    else
                    {
                        var newLayout = new LayoutModel
                        {
                            Info = layout,
                            ControlState = StateContainer.TryGetValueDefault(LayoutKey)
                        };
                        await SaveStateCore(newLayout);

                        // The selection changes only after SaveStateCore has finished, so an
                        // exception there leaves the previous layout current.
                        _currentModel = newLayout;
                        StateContainer[SelectedUserInfoKey] = _currentModel.Info;
                    }

                    // The confirmation message is posted to VM once the save has finished.
                    VendoUIManager.Post(VM, () => VendoUIManager.ShowMessage(VM, DataStateType.Information, "Zapisano układ"));
                }));
        }

        #region Load & Save

        /// <summary>
        /// Reads layouts for the company, every employee and every department in one repository
        /// call, keyed by container id only.
        /// </summary>
        public async Task<IList<(string key, LayoutModel layout)>> GetLayoutsForView()
        {
            var keys = PrepareKeys(x => GetContainerId(x).stateContainerId).ToArray();
            return await VendoUnitOfWork.Instance
                .GetRepository<ILayoutRepository>()
                .GetValues<LayoutModel>(keys);
        }

        /// <summary>
        /// Writes each model under the container id derived from its own Info. Unlike
        /// SaveStateCore, no owner type or identifier goes into the key.
        /// </summary>
        public async Task SetLayouts(IList<LayoutModel> layouts)
        {
            IList<(string key, object value)> keys = new List<(string, object)>();

            foreach (var model in layouts)
            {
                var containerId = GetContainerId(model.Info);
                keys.Add((containerId.stateContainerId, model));
            }

            await VendoUnitOfWork.Instance
                .GetRepository<ILayoutRepository>()
                .SetValues(keys.ToArray());
        }

        #endregion

        #region Core

        /// <summary>
        /// The default layout is never stored; saving it completes immediately.
        /// </summary>
        Task SaveStateCore(LayoutModel model)
        {
            if (model.Info.Variant == ListLayoutVariants.Default)
                return Task.CompletedTask;

            var containerId = GetContainerId(model.Info).stateContainerId;
            // Department and user layouts use their id as identifier; with no VariantId the
            // identifier is null.
            string identyfikatorObiektu = model.Info.VariantId == null ? null : model.Info.VariantId.Value.ToString();
            var ownerType = MapUserType(model.Info.Variant);

            return VendoUnitOfWork.Instance
                .GetRepository<ILayoutRepository>()
                .SetValue((containerId, ownerType, identyfikatorObiektu), model);
        }

        /// <summary>
        /// User and Default both map to the user owner type, since neither is Company nor
        /// Department.
        /// </summary>
        private UstawienieWlascicielTyp MapUserType(ListLayoutVariants variant)
        {
            switch (variant)
            {
                case ListLayoutVariants.Company:
                    return UstawienieWlascicielTyp.Firma;

                case ListLayoutVariants.Department:
                    return UstawienieWlascicielTyp.Oddzial;

                default:
                    return UstawienieWlascicielTyp.Uzytkownik;
            }
        }

        /// <summary>
        /// Key order is company, then each employee, then each department. Example: 3 employees and
        /// 2 departments give 6 keys. The delegate turns each LayoutInfo into its container id.
        /// </summary>
        private IList<(string, UstawienieWlascicielTyp?, string)> PrepareKeys(Func<LayoutInfo, string> stateContainerIdProvider)
        {
            IList<(string, UstawienieWlascicielTyp?, string)> keys = new List<(string, UstawienieWlascicielTyp?, string)>();

            // The company key's LayoutInfo has no id; the company id is carried only in the
            // identifier string.
            keys.Add((
                stateContainerIdProvider(new LayoutInfo(ListLayoutVariants.Company)),
                UstawienieWlascicielTyp.Firma,
                VendoCompanyId?.ToString()));

            foreach (var pracownik in VendoDictionaries.GetEmployees())
            {
                keys.Add((
                    stateContainerIdProvider(new LayoutInfo(ListLayoutVariants.User, pracownik.Id)),
                    UstawienieWlascicielTyp.Uzytkownik,
                    pracownik.Id.ToString()));
            }

            foreach (var oddzial in VendoDictionaries.GetDepartments())
            {
                keys.Add((
                    stateContainerIdProvider(new LayoutInfo(ListLayoutVariants.Department, oddzial.Id)),
                    UstawienieWlascicielTyp.Oddzial,
                    oddzial.Id.ToString()));
            }

            return keys;
        }

        #endregion

        public LayoutInfo GetCurrentLayout()
        {
            // Returns default(LayoutInfo) when nothing has been selected or the stored value is
            // not a LayoutInfo.
            if (StateContainer.TryGetValue(SelectedUserInfoKey, out var m) && m is LayoutInfo info)
                return info;

            return default;
        }

        /// <summary>
        /// Only records the selection; _currentModel is not changed, so LoadState honours it only
        /// while _currentModel is null.
        /// </summary>
        public void SetCurrentModel(LayoutInfo layoutInfo)
            => StateContainer[SelectedUserInfoKey] = layoutInfo;

        #region CanShow properties

        /// <summary>
        /// Each of these properties asks the permission manager again on every read; nothing is
        /// cached.
        /// </summary>
        public bool CanEditInterface => VendoPermissionManager.HasPermission(UprawnienieTyp.InterfaceMozliwoscModyfikacji);
        public bool CanHaveOwnListLayout => VendoPermissionManager.HasPermission(UprawnienieTyp.WlasnyUkladList);
        public bool ShowSafeButtonEnabled => VendoAppContext.DesignModeEnabled;

        /// <summary>
        /// For non-list view models nothing is cached, so the check runs again on each read.
        /// </summary>
        protected bool IsPrivateList => _isPrivateList ?? TryIsPrivateList();

        private bool TryIsPrivateList()
        {
            if (!(VM is IListViewModelWithSettings))
                return false;

            // Set before the lookup, so a list with no matching page counts as public. A null
            // RelatedApplicationShortcutId never matches.
            _isPrivateList = false;
            var relatedShortcutId  = ListVM.RelatedApplicationShortcutId;
            var pageShortcut = UserPagesManager.Pages.FirstOrDefault(x => relatedShortcutId != null && x.Id == relatedShortcutId);
            if (pageShortcut != null)
            {
                // Private only when the related user page exists and is not public.
                _isPrivateList = !pageShortcut.IsPublic;
            }

            return _isPrivateList.Value;
        }

        public static bool IsSupportedOnCurrentModeAndPlatform(object viewModel)
        {
            // Requires online mode, a non-mobile platform and a loaded profile, and then one of
            // the two settings interfaces on the view model.
            if (!VendoAppContext.IsOnline || VendoAppPlatform.Current.IsMobile || ProfileManager.Instance.Profile == null)
                return false;

            if (viewModel is IListViewModelWithSettings || viewModel is IViewModelWithCustomLayoutSettings)
                return true;

            return false;
        }

        #endregion

        #region Menu Items Actions

        IUICommandResult CreateSaveListLayoutMenuCore()
        {
            // Without edit permission there is no menu: the command saves the current state
            // straight over the layout in use.
            if (!CanEditInterface)
                return UICommand.Then(
                    UICommand.SaveLayoutState(),
                    async () =>
                    {
                        await SaveStateCore(new LayoutModel
                        {
                            ControlState = StateContainer.TryGetValueDefault(LayoutKey),
                            Info = _currentModel?.Info ?? default
                        });
                    });

            // For editors the menu starts with the current layout, marked as current and opening a
            // group. Every other non-default variant follows as a save-as entry, and a link to the
            // saved templates comes last.
            UIMenu menu = new UIMenu("Zapisywanie");
            ListLayoutVariants? currentVariant = default;

            if (_currentModel?.Info.Variant != ListLayoutVariants.Default)
                currentVariant = _currentModel?.Info.Variant;

            if (currentVariant != null)
            {
                menu.Add(CreateMenuItemForSave(currentVariant.Value, true));
                // The menu is still empty before the add above, so index 0 is the current-layout
                // item.
                menu.Items[0].Caption = $"Aktualny - {menu.Items[0].Caption}";
            }

            // Default is never offered for saving, and the current variant is skipped because it
            // already heads the menu.
            foreach (ListLayoutVariants value in Enum.GetValues(typeof(ListLayoutVariants)).Cast<ListLayoutVariants>())
            {
                if (currentVariant != null && value == currentVariant)
                    continue;

                if (value != ListLayoutVariants.Default)
                {
                    // Company and department targets are left out for lists bound to a private
                    // page, matching the load menu.
                    if (!value.In(ListLayoutVariants.Company, ListLayoutVariants.Department)
                       || !IsPrivateList)
                    {
                        var menuItem = CreateMenuItemForSave(value, false);
                        menuItem.Caption = $"Zapisz jako {menuItem.Caption}";
                        menu.Add(menuItem);
                    }
                }
            }

            menu.Add(new UIMenuItem("Pokaż zapisane szablony", ShowSavedLayouts) { BeginGroup = true });

            return menu;
        }

        #endregion
    }
}
