/*
 * Chooses, switches and saves the stored list layout that a list view uses, at user, department or
 * company level, keeping it in the layout repository. LoadState picks a layout once by building an
 * ordered list of repository keys, putting the user key first when permitted and a previously
 * remembered choice at the front. It stores the first value found as _currentModel and copies its
 * list state into StateContainer under the view model's ListLayoutKey. The load and save menus are
 * built from the two permissions, and their items call SwitchListLayout or SaveState. Both of
 * those run UICommand.SaveLayoutState first, then update _currentModel and the SelectedUserInfoKey
 * entry so that a later LoadState can restore the same choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Allaren.Data;
using Allaren.Data.Entities;
using Allaren.Data.Helpers;
using Allaren.Data.Repositories;
using Allaren.Framework;
using Allaren.Framework.UI;
using Allaren.Modules.Profiles.Logic;
using Allaren.Modules.Profiles.ViewModels;
using Allaren.UI.Services;
using Allaren.UI.Views;
using Allaren.UI.ViewModels;
using Allaren.Utils;
using FenraNix.UI;
using FenraNix.UI.Components;


namespace Allaren.UI.Helpers
{
    public class ListLayoutManager : LayoutManagerBase
    {
        //
        // Properties

        private const string SelectedUserInfoKey = "SelectedUserLayoutInfo";


        //
        // Instance

        protected internal ListLayoutManager(IViewModelWithSettings vm) : base(vm, null)
        { }


        /// <summary>
        /// Null when VM does not implement IListViewModelWithSettings;
        /// IsSupportedOnCurrentModeAndPlatform rejects such view models.
        /// </summary>
        public IListViewModelWithSettings ListVM => VM as IListViewModelWithSettings;
        /// <summary>
        /// Null until LoadState, a switch or a save assigns it. CanShowSaveListLayoutMenu and
        /// CreateMenuItemForSave read its Info without a null check, so LoadState is expected to
        /// have run first.
        /// </summary>
        private LayoutModel _currentModel;

        /// <summary>
        /// Throws NotSupportedException on mobile. A failure inside the try block shows a warning
        /// and falls back to the default layout instead of propagating.
        /// </summary>
        public async Task LoadState()
        {
            if (!LoadStateSupported)
                throw new NotSupportedException();

            try
            {
                // An already loaded model is reused as is, so the repository is only queried the
                // first time.
                var currentModel = _currentModel;

                if (currentModel == null)
                {
                    LayoutInfo? userLayoutInfo = null;
                    // A remembered choice is honoured only while the user still holds one of the
                    // two layout permissions.
                    if ((CanEditInterface || CanHaveOwnListLayout) 
                        && StateContainer.TryGetValue(SelectedUserInfoKey, out var layoutInfo) 
                        && layoutInfo is LayoutInfo layoutInfoTyped)
                    {
                        userLayoutInfo = layoutInfoTyped;
                    }

                    // In each tuple, Item1 is the repository key, Item3 the variant id and Item4
                    // the variant; the order of the list is the lookup priority.
                    var containerIds = new(string Id, string, long?, ListLayoutVariants)[]
                    {
                        GetContainerId(new LayoutInfo(ListLayoutVariants.Department, VendoDepartmentId.HasValue ? VendoDepartmentId.GetValueOrDefault() : null)),
                        GetContainerId(new LayoutInfo(ListLayoutVariants.Company,    VendoCompanyId.HasValue    ? VendoCompanyId.GetValueOrDefault()    : null))
                    }.ToList();

                    // The user's own layout gets top priority, giving the order User, Department,
                    // Company.
                    if (CanHaveOwnListLayout || CanEditInterface)
                        containerIds.Insert(0, GetContainerId(new LayoutInfo(ListLayoutVariants.User, VendoUserId.HasValue ? VendoUserId.GetValueOrDefault() : null)));

                    if (userLayoutInfo.HasValue)
                    {
                        // A remembered non-default variant moves to the front and is rebuilt from
                        // the stored info. For example, a remembered Company turns [User,
                        // Department, Company] into [Company, User, Department], using the stored
                        // VariantId rather than the current company id.
                        if (userLayoutInfo.Value.Variant != ListLayoutVariants.Default)
                        {
                            var selected = containerIds.FirstOrDefault(x => x.Item4 == userLayoutInfo.Value.Variant);
                            // The default tuple means the remembered variant is not in the list,
                            // for example User without permission, and the order is left
                            // unchanged.
                            if (selected != default((string, string, long?, ListLayoutVariants)))
                            {
                                containerIds.Remove(selected);
                                containerIds.Insert(0, GetContainerId(userLayoutInfo.Value));
                            }
                        }
                        else
                        {
                            // An explicit choice of Default skips the repository entirely.
                            currentModel = LayoutModel.GetDefault();
                        }
                    }

                    if (currentModel == null)
                    {
                        // Queries all keys in priority order and clones the value of the first
                        // entry returned. An empty result leaves the model null.
                        currentModel = (await VendoUnitOfWork.Instance.GetRepository<ILayoutRepository>()
                                .GetValues<LayoutModel>(containerIds.Select(x => x.Id).ToArray(), 1)).Select(x => x.Item2)
                            .ToList()
                            .FirstOrDefault()?.Clone();
                    }
                }

                // Falls back to the built-in default when no stored layout was found.
                _currentModel = currentModel ?? LayoutModel.GetDefault();

                var info = _currentModel.Info;
                // For Default, the list key is set to null rather than removed.
                if (info.Variant == ListLayoutVariants.Default)
                {
                    StateContainer[ListVM.ListLayoutKey] = null;
                }
                else
                {
                    StateContainer[ListVM.ListLayoutKey] = _currentModel.ListState;
                }
            }
            catch (Exception)
            {
                // StateContainer is not touched on this path, so the list keeps whatever state it
                // already held.
                VendoUIManager.ShowMessage(VM, DataStateType.Warning, "Nie udało się wczytać układu listy");
                _currentModel = LayoutModel.GetDefault();
            }
        }


        public Task ActionOnViewClosing()
        {
            return Task.CompletedTask;
        }



        /// <summary>
        /// The User item needs either permission, the Department and Company items need edit
        /// permission, and Default is always offered.
        /// </summary>
        public IUICommandResult CreateLoadListLayoutMenu()
        {
            var menu = new UIMenu("Wczytywanie");
            if (CanHaveOwnListLayout || CanEditInterface)
                menu.Add(CreateMenuItemForLoad(ListLayoutVariants.User));
            if (CanEditInterface)
            {
                menu.Add(CreateMenuItemForLoad(ListLayoutVariants.Department));
                menu.Add(CreateMenuItemForLoad(ListLayoutVariants.Company));
            }

            menu.Add(CreateMenuItemForLoad(ListLayoutVariants.Default));

            return menu;
        }

        public IUICommandStatus CanShowLoadListLayoutMenu()
        {
            // The menu is visible only in design mode and only for a user with at least one layout
            // permission.
            return UICommandStatus.CreateAbsolute(VendoAppContext.DesignModeEnabled && (CanEditInterface || CanHaveOwnListLayout));
        }

        /// <summary>
        /// Lets the user browse saved layouts, with each layout mapped to its repository key. The
        /// selection is not used and the command result is null.
        /// </summary>
        public async Task<IUICommandResult> ShowSavedLayouts()
        {
            await VendoUIManager.ShowSelectDialogAsync(await VendoAsyncClassFactory.Create<LayoutsSelectDisplay>(async x =>
            {
                await x.SetInitializationParameters(layout => GetContainerId(layout).Item1);
            }));

            return null;
        }

        /// <summary>
        /// Switches the active layout variant without saving anything to the repository.
        /// </summary>
        private IUICommandResult SwitchListLayout(LayoutInfo selectedLayoutType)
        {
            // UICommand.SaveLayoutState runs before the body, so the fallback branch reads list
            // state captured after that command.
            return UICommand.Then(UICommand.SaveLayoutState(), async () =>
            {
                var containerId = GetContainerId(selectedLayoutType).Item1;
                LayoutModel newLayout = null;

                // The repository read runs inside a progress window; newLayout stays null when
                // nothing is stored under the key.
                await VendoUIManager.ShowProgressWindowAsync(this, "", async () =>
                {
                    newLayout = await VendoUnitOfWork.Instance.GetRepository<ILayoutRepository>().GetValue<LayoutModel>(containerId);
                });

                // Only editors are asked about a missing layout. Others fall through with a null
                // newLayout and adopt the current list state.
                if (CanEditInterface && selectedLayoutType.Variant != ListLayoutVariants.Default && newLayout == null)
                {
                    if (await VendoUIManager.ShowConfirmation(@"Ten układ jeszcze nie istnieje. Czy wybrać źródłowy układ do skopiowania z listy? W przeciwnym przypadku zostanie utworzony z aktualnego."))
                    {
                        var selected = await VendoUIManager.ShowSelectDialogAsync(await VendoAsyncClassFactory.Create<LayoutsSelectDisplay>(async x =>
                        {
                            await x.SetInitializationParameters(layout => GetContainerId(layout).Item1);
                        }));

                        if (selected != null)
                        {
                            // Picking Default as the source behaves like declining: the current
                            // list state is used.
                            if (selected.Container.Info.Variant == ListLayoutVariants.Default)
                                newLayout = null;
                            else
                                newLayout = selected.Container.Clone();
                        }
                        else
                        {
                            // Cancelling the dialog aborts the switch, leaving _currentModel and
                            // StateContainer unchanged.
                            return;
                        }
                    }
                    else
                    {
                        newLayout = null;
                    }
                }


                // Default removes the list key, while the other branches set it or keep it.
                if (selectedLayoutType.Variant == ListLayoutVariants.Default)
                {
                    StateContainer.Remove(ListVM.ListLayoutKey);
                    _currentModel = LayoutModel.GetDefault();
                }
                else if (newLayout != null)
                {
                    StateContainer[ListVM.ListLayoutKey] = newLayout.ListState;
                    _currentModel = new LayoutModel
                    {
                        Info = selectedLayoutType,
                        ListState = newLayout.ListState,
                    };
                }
                else
                {
                    // A variant with nothing stored inherits the current list state. It is only
                    // written to the repository when it is saved later.
                    _currentModel = new LayoutModel
                    {
                        Info = selectedLayoutType,
                        ListState = StateContainer.TryGetValueDefault(ListVM.ListLayoutKey, null),
                    };
                }

                // Remembers the choice so the next LoadState puts this variant first.
                StateContainer[SelectedUserInfoKey] = _currentModel.Info;
            });
        }

        public IUICommandResult CreateSaveListLayoutMenu()
        {
            return CreateSaveListLayoutMenuCore();
        }

        /// <summary>
        /// Hidden outside design mode or without permissions. For a user who can only keep their
        /// own layout, it is disabled while Default is active, since SaveStateCore never persists
        /// Default.
        /// </summary>
        public IUICommandStatus CanShowSaveListLayoutMenu()
        {
            if (!VendoAppContext.DesignModeEnabled)
                return UICommandStatus.UnavailableHidden;

            if (!CanEditInterface && !CanHaveOwnListLayout)
                return UICommandStatus.UnavailableHidden;

            if (CanHaveOwnListLayout && !CanEditInterface)
            {
                if (_currentModel.Info.Variant == ListLayoutVariants.Default)
                    return UICommandStatus.Unavailable;
            }

           return UICommandStatus.Available;
        }


        public bool LoadStateSupported => !VendoAppPlatform.Current.IsMobile;

        private bool SkipAskingForSourceLayout { get; }
        /// <summary>
        /// Permissions are checked again on every access, so menus reflect current rights each time
        /// they are built.
        /// </summary>
        public bool CanEditInterface => VendoPermissionManager.HasPermission(Allaren.API.DTO.Pracownicy.Uprawnienia.UprawnienieTyp.InterfaceMozliwoscModyfikacji);
        public bool CanHaveOwnListLayout => VendoPermissionManager.HasPermission(Allaren.API.DTO.Pracownicy.Uprawnienia.UprawnienieTyp.WlasnyUkladList);


        public class Temp
        {
            public object Content { get; set; }
        }

        /// <summary>
        /// All four conditions must hold: online, not mobile, a loaded profile, and a list view
        /// model.
        /// </summary>
        public static bool IsSupportedOnCurrentModeAndPlatform(object viewModel)
        {
            if (!VendoAppContext.IsOnline)
                return false;

            if (VendoAppPlatform.Current.IsMobile)
                return false;

            if (ProfileManager.Instance.Profile == null)
                return false;

            if (viewModel is not IListViewModelWithSettings)
                return false;

            return true;
        }
        /// <summary>
        /// Default is never persisted, so saving it silently does nothing.
        /// </summary>
        private async Task SaveStateCore(LayoutModel model)
        {
            if (model.Info.Variant == ListLayoutVariants.Default)
                return;

            var containerId = GetContainerId(model.Info).Item1;
            await VendoUnitOfWork.Instance.GetRepository<ILayoutRepository>().SetValue(containerId, model);
        }

        private IUICommandResult CreateSaveListLayoutMenuCore()
        {
            // Users without edit permission get a single command that saves to the current variant
            // instead of a menu.
            if (!CanEditInterface)
            {
                return UICommand.Then(UICommand.SaveLayoutState(), async () =>
                {
                    await SaveStateCore(new LayoutModel
                    {
                        ListState = StateContainer.TryGetValueDefault(ListVM.ListLayoutKey, null),
                        Info = _currentModel?.Info ?? default,
                    });
                });
            }

            var menu = new UIMenu("Zapisywanie");

            // A current non-default variant is offered first with a prefix and starts its own
            // group. The loop skips it and Default, adding "save as" items in enum order, e.g.
            // current Company, then User, Department and so on.
            ListLayoutVariants? forceUsageBeforeCurrent = null;
            // With a null model, the comparison holds but the assigned value is null, so no
            // current item is added.
            if (_currentModel?.Info.Variant != ListLayoutVariants.Default)
                forceUsageBeforeCurrent = _currentModel?.Info.Variant;

            if (forceUsageBeforeCurrent.HasValue)
            {
                menu.Add(CreateMenuItemForSave(forceUsageBeforeCurrent.Value, true));
                // The prefix is added after creation because the display name is built inside
                // CreateMenuItemForSave.
                menu.Items[0].Caption = "Aktualny - " + menu.Items[0].Caption;
            }

            foreach (var layoutType in Enum.GetValues(typeof(ListLayoutVariants)).Cast<ListLayoutVariants>())
            {
                if (forceUsageBeforeCurrent.HasValue && layoutType == forceUsageBeforeCurrent.GetValueOrDefault())
                    continue;

                if (layoutType == ListLayoutVariants.Default)
                    continue;

                var menuItem = CreateMenuItemForSave(layoutType);
                menuItem.Caption = "Zapisz jako " + menuItem.Caption;
                menu.Add(menuItem);
            }

            menu.Add(new UIMenuItem("Pokaż zapisane szablony", ShowSavedLayouts) { BeginGroup = true });

            return menu;
        }

        private UIMenuItemBase CreateMenuItemForLoad(ListLayoutVariants variant)
        {
            // The check mark marks the active variant; for Department it appears only on the
            // matching department below.
            var icon = _currentModel?.Info.Variant == variant ? AwesomeIcons.Check : null;
            var name = variant.GetDisplayName();

            // Department opens a submenu with one switch entry per department, each passing that
            // department's id.
            if (variant == ListLayoutVariants.Department)
            {
                var menu = new UIMenu(icon, name);

                foreach (var department in VendoDictionaries.GetDepartments())
                {
                    var userLayoutInfo = _currentModel;
                    menu.Add(new UIMenuItem(userLayoutInfo?.Info.Variant == ListLayoutVariants.Department && department.Id == userLayoutInfo?.Info.VariantId ? icon : null, department.Name, () =>
                    {
                        return SwitchListLayout(new LayoutInfo(variant, department.Id));
                    }));
                }

                return menu;
            }

            var container = GetContainerId(variant);
            // Other variants use the id from GetContainerId's third item, read when the menu is
            // built, not when it is clicked.
            return new UIMenuItem(icon, name, () => SwitchListLayout(new LayoutInfo(variant, container.Item3)));
        }
        private UIMenuItemBase CreateMenuItemForSave(ListLayoutVariants variant, bool beginGroup=false)
        {
            var name = variant.GetDisplayName();

            if (variant == ListLayoutVariants.Department)
            {
                // When Department is current, the caption names the active department. This casts
                // VariantId to int and requires it to have a value.
                var menu = new UIMenu(variant != _currentModel.Info.Variant ? name : name + " (" + VendoDictionaries.GetDepartment((int)_currentModel.Info.VariantId.Value).Name + ")")
                {
                    BeginGroup = beginGroup
                };

                foreach (var department in VendoDictionaries.GetDepartments())
                {
                    menu.Add(new UIMenuItem(department.Name, () => SaveState(new LayoutInfo(variant, department.Id))));
                }

                return menu;
            }
            else
            {
                var container = GetContainerId(variant);
                return new UIMenuItem(name, () => SaveState(new LayoutInfo(variant, container.Item3))) { BeginGroup = beginGroup };
            }
        }

        /// <summary>
        /// Saving to the active variant and id overwrites the current model. Any other target
        /// creates a new model that becomes current once it is stored.
        /// </summary>
        private IUICommandResult SaveState(LayoutInfo layout)
        {
            return UICommand.Then(
                UICommand.SaveLayoutState(),
                UICommand.BackgroundAction(async () =>
                {
                    if (layout.Variant == _currentModel?.Info.Variant &&
                        layout.VariantId == _currentModel?.Info.VariantId)
                    {
                        // Keeps the previous list state when the container holds none for this
                        // key.
                        _currentModel.ListState = StateContainer.TryGetValueDefault(ListVM.ListLayoutKey, null) ??
                                                  _currentModel.ListState;
                        await SaveStateCore(_currentModel);
                    }
                    else
                    {
                        var model = new LayoutModel();
                        model.Info = layout;
                        model.ListState = StateContainer.TryGetValueDefault(ListVM.ListLayoutKey, null);

                        await SaveStateCore(model);

                        _currentModel = model;
                        // Remembered so that LoadState restores the layout just saved.
                        StateContainer[SelectedUserInfoKey] = _currentModel.Info;
                    }

                    // The success message goes through VendoUIManager.Post instead of being shown
                    // directly from the background action.
                    VendoUIManager.Post(VM, () => { VendoUIManager.ShowMessage(VM, DataStateType.Success, "Zapisano układ"); });
                }));
        }
    }
}
