/*
 * A base view model that saves per-view UI state and layout settings and lets web users cycle
 * through tab groups. The constructor reads PersistSettings to decide whether to create a window
 * layout manager and, optionally, a list layout manager. The view lifecycle hooks then load their
 * state on creation and run their closing actions on destruction, window manager first. Properties
 * marked with VendoPersistStateAttribute are copied to and from a settings dictionary through
 * delegates built once per instance under a lock. Tab metadata is gathered by reflection and
 * cached per type, except when the tab list is read from a live collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Allaren;
using Vendo.API;
using Vendo.ComponentModel;
using Allaren.Modules.Profiles.Logic;
using Allaren.Modules.UniversalSearch.UI.ViewModels;
using Allaren.UI.Attributes;
using Allaren.UI.Helpers;
using Allaren.Utils;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using Allaren.Data.Repositories;
using Allaren.Data;

namespace Allaren.UI.ViewModels
{
    [UIState(nameof(StateContainer), true)]
    [UIViewEvents(
        OnViewCreating = "OnViewCreating",
        OnViewCreated = "OnViewCreated",
        OnViewDestroyed = "OnViewDestroyed",
        OnViewAttached = "OnViewAttached",
        OnViewDetached = "OnViewDetached"
    )]
    public class VendoBaseVMWithSettings : TreeRelationModel, IViewModelWithSettings, IViewModelWithCustomLayoutSettings
    {
        /// <summary>
        /// Shared by all instances and keyed by runtime type. Only non-dynamic tab data is stored
        /// here, because dynamic tabs depend on instance values.
        /// </summary>
        private static readonly IDictionary<Type, ViewTabsData> s_viewsTabsData = new Dictionary<Type, ViewTabsData>();
        private ListWorkspaceLayoutManager _listWorkspaceLayoutManager;
        private IDictionary<string, object> _stateContainer;
        private WindowLayoutManager _windowLayoutManager;

        public IDictionary<string, object> StateContainer
        {
            // If ResetStateContainer sets the field to null, the next read creates a fresh empty
            // dictionary.
            get { return _stateContainer ?? (_stateContainer = new Dictionary<string, object>()); }
        }

        protected void ResetStateContainerProtected(IDictionary<string, object> stateContainer)
        {
            ((IViewModelWithSettings) this).ResetStateContainer(stateContainer);
        }

        void IViewModelWithSettings.ResetStateContainer(IDictionary<string, object> stateContainer)
        {
            // Swaps the reference without raising PropertyChanged, unlike the window layout
            // manager callback in the constructor.
            _stateContainer = stateContainer;
        }

        public ListWorkspaceLayoutManager ListWorkspaceLayoutManager
        {
            // Null unless the constructor created it, so every user of this property checks for
            // null first.
            get { return _listWorkspaceLayoutManager; }
        }

        public string StateContainerId
        {
            // For example, type OrdersVM with ViewInstanceId "7" gives "OrdersVM_7"; with a null
            // or empty id it is just "OrdersVM".
            get => GetType().Name + (!string.IsNullOrEmpty(ViewInstanceId) ? ("_" + ViewInstanceId) : "");
        }
            

        public virtual string ViewInstanceId { get; protected set; }

        public virtual bool PersistSettings
        {
            // Virtual and read by the base constructor, so an override runs before the derived
            // constructor body has set any fields.
            get { return this is global::TalteZa.UI.ViewModels.IViewWithAddress || this is ListSchedulerBaseVM || this is VendoBaseVM; }
        }

        public string RelatedAppWindowKey { get; internal set; }

        public virtual async Task OnViewCreating()
        {
            // Window layout state is loaded first, then list layout state if a list manager
            // exists.
            await OnViewCreatingCore();
            if (ListWorkspaceLayoutManager != null)
            {
                await ListWorkspaceLayoutManager.LoadState();
            }
        }

        public virtual Task<IUICommandResult> OnViewAttached()
        {
            return Task.FromResult<IUICommandResult>(null);
        }

        public virtual Task<IUICommandResult> OnViewCreated()
        {
            return Task.FromResult<IUICommandResult>(null);
        }

        public virtual Task<IUICommandResult> OnViewDetached()
        {
            return Task.FromResult<IUICommandResult>(null);
        }

        public virtual async Task OnViewDestroyed()
        {
            // OnViewDestroyedCore returns true only when there is no window layout manager. Both
            // managers are created only when PersistSettings is true, so in that case there is no
            // list manager either.
            if (await OnViewDestroyedCore())
                return;
            if (ListWorkspaceLayoutManager != null)
            {
                await ListWorkspaceLayoutManager.ActionOnViewClosing();
            }
        }

        internal void ChangeViewInstanceId(string viewInstanceId)
        {
            // Also changes StateContainerId, which is derived from this id.
            ViewInstanceId = viewInstanceId;
        }

        public WindowLayoutManager WindowLayoutManager
        {
            get { return _windowLayoutManager; }
        }

        /// <summary>
        /// With these defaults the custom-layout branch in the constructor creates a list manager
        /// only when a subclass overrides PersistCustomLayoutSettings to true.
        /// </summary>
        public virtual string CustomLayoutKey => null;
        public virtual bool PersistCustomLayoutSettings => false;

        /// <summary>
        /// Guards the lazy, once-per-instance creation of the two delegates below and their
        /// invocation.
        /// </summary>
        private readonly object _viewModelWithCustomSettingsLocker = new object();
        private Func<IDictionary<string, object>> _getCustomSettingsFromModelDelegate;
        private Action<IDictionary<string, object>> _setCustomSettingsOnModelDelegate;

        public VendoBaseVMWithSettings()
        {
            if (!PersistSettings)
                return;
            // Lets the window layout manager replace the whole state dictionary and notify
            // bindings under the name "StateContainer".
            _windowLayoutManager = new WindowLayoutManager(this, x =>
            {
                _stateContainer = x;
                CallPropertyChanged("StateContainer");
            });

            // A list view model that opts into list settings gets a list manager; failing that,
            // one is created when custom layout persistence is on. Both paths require platform and
            // mode support.
            if (this is IListViewModelWithSettings lvm && ListWorkspaceLayoutManager.IsSupportedOnCurrentModeAndPlatform(this) && lvm.PersistListSettings)
                _listWorkspaceLayoutManager = new ListWorkspaceLayoutManager(this);
            else if (this is IViewModelWithCustomLayoutSettings viewModelWithCustomSettings && ListWorkspaceLayoutManager.IsSupportedOnCurrentModeAndPlatform(this) && viewModelWithCustomSettings.PersistCustomLayoutSettings)
                _listWorkspaceLayoutManager = new ListWorkspaceLayoutManager(this);
            
        }

        #region Commands

        #region UI

        /// <summary>
        /// Bound to Control plus the tilde key.
        /// </summary>
        [UICommand(UICommandSection.None,Shortcut = UIKey.Control|UIKey.Oemtilde)]
        public async Task ShowUniversalSearchWindow()
        {
            await UIManager.ShowWindowAsync(new UniversalSearchPopupWrapper(), new UIWindowOptions
            {
                Backdrop = true,
                ModelessMode = true
            });
        }

        public void SwitchTabLeft()
        {
            // Like SwitchTabRight, this defers to SwitchTab, which does nothing outside the web
            // platform.
            SwitchTab(true);
        }

        public void SwitchTabRight()
        {
            SwitchTab(false);
        }

        #endregion UI

        #region Projektowanie

        [UIGroup, UIBrowsable(false)]
        public string GroupProject => "Projektowanie"._TX();

        [DisplayName("Widok startowy")]
        [UIGroup(nameof(GroupProject))]
        [UICommand]
        [UIIcon(typeof(AppIcons), "Home")]
        public async Task SetViewAsDefault()
        {
            // Declining the confirmation returns before anything is saved.
            if (!await VendoUIManager.ShowConfirmation("Czy ustawić ten widok jako startowy?"))
                return;

            try
            {
                // The API call runs on a thread-pool thread. Any exception from it switches to the
                // settings-repository write below, keyed by the current profile's user id.
                await Task.Run(() => AllarenApi.ProgramTalteZa.WidokStartowyUstaw(RelatedAppWindowKey, null));
            }
            catch (Exception e)
            {
                // Obsługa serwera starego żeby działał, bo jest nadal używany w terenie wendo starsze od 2020.51.3.0
                await VendoUnitOfWork.Instance.GetRepository<IVendoSettingsRepository>().SetValue("TalteZaStartupPage_" + ProfileManager.Instance.Profile.VendoUserID,RelatedAppWindowKey);
            }
            // Shown after either path. If the repository write also throws, the exception
            // propagates and no message appears.
            VendoUIManager.ShowMessage(this, DataStateType.Success,"Zapisano");
        }

        public IUICommandStatus CanSetViewAsDefault()
        {
            // Enabled only when a window key is known, the app is online and design mode is on.
            return UICommandStatus.CreateAbsolute(!string.IsNullOrEmpty(RelatedAppWindowKey) && VendoAppContext.IsOnline && VendoAppContext.DesignModeEnabled);
        }

        [UIGroup(nameof(GroupProject))]
        [DisplayName("Wczytaj układ")]
        [UICommand]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.LoadListLayout), Color = "Green")]
        public virtual IUICommandResult LoadLayout()
        {
            // Precondition: ListWorkspaceLayoutManager is non-null, which CanLoadLayout enforces
            // by hiding the command otherwise.
            return ListWorkspaceLayoutManager.CreateLoadListLayoutMenu();
        }

        public IUICommandStatus CanLoadLayout()
        {
            if (ListWorkspaceLayoutManager == null)
                return UICommandStatus.UnavailableHidden;
            return ListWorkspaceLayoutManager.CanShowLoadListLayoutMenu();
        }

        [UIGroup(nameof(GroupProject))]
        [DisplayName("Zapisz układ")]
        [UICommand]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.SaveListLayout), Color = "Green")]
        public virtual IUICommandResult SaveLayout()
        {
            // Same precondition as LoadLayout, enforced by CanSaveLayout.
            return ListWorkspaceLayoutManager.CreateSaveListLayoutMenu();
        }

        public IUICommandStatus CanSaveLayout()
        {
            if (ListWorkspaceLayoutManager == null)
                return UICommandStatus.UnavailableHidden;
            return ListWorkspaceLayoutManager.CanShowSaveListLayoutMenu();
        }

        #endregion Projektowanie

        #endregion

        #region IViewModelWithCustomSettings

        protected virtual IDictionary<string, object> CopyCustomSettingsFromModel()
        {
            // Fast path: once the delegate exists, it is invoked under the lock without building a
            // new one.
            lock (_viewModelWithCustomSettingsLocker)
            {
                if (_getCustomSettingsFromModelDelegate != null)
                    return _getCustomSettingsFromModelDelegate();
            }

            Func<IDictionary<string, object>> getCustomSettings = () =>
            {
                var settings = new Dictionary<string, object>();
                // Reflection runs on every call, because GetPersistStateProperties is not cached.
                foreach (var (propertyInfo, persistStateAttribute) in GetPersistStateProperties())
                {
                    var value = PropertyInvokeHelper.GetOrCreate(propertyInfo).GetValue(this);
                    if (value != null)
                    {
                        // The range is stored as a code string; CopyCustomSettingsToModel parses
                        // it back for DateTimeRangeValue properties.
                        if (value is DateTimeRangeValue drv)
                        {
                            value = new DateTimeRange(drv).ToCodeString();
                        }
                        // The key is the attribute's StateKey, or the property name when that is
                        // null. Null values are skipped, so on load the key is absent and the
                        // property keeps its current value.
                        settings[persistStateAttribute?.StateKey ?? propertyInfo.Name] = value;
                    }
                }

                return settings;
            };

            lock (_viewModelWithCustomSettingsLocker)
            {
                // ??= keeps whichever delegate was stored first if two threads built one
                // concurrently.
                return (_getCustomSettingsFromModelDelegate ??= getCustomSettings)();
            }
        }

        protected virtual void CopyCustomSettingsToModel(IDictionary<string, object> settings)
        {
            // Null settings do nothing, not even a refresh.
            if (settings == null)
                return;

            lock (_viewModelWithCustomSettingsLocker)
            {
                if (_setCustomSettingsOnModelDelegate != null)
                {
                    _setCustomSettingsOnModelDelegate(settings);
                    return;
                }
            }

            Action<IDictionary<string, object>> setCustomSettings = x =>
            {
                foreach (var (propertyInfo, persistStateAttribute) in GetPersistStateProperties())
                {
                    // A missing key leaves that property unchanged.
                    if (x.TryGetValue(persistStateAttribute?.StateKey ?? propertyInfo.Name, out var value))
                    {
                        // A parseable code string becomes range.GetInterval(). A non-string value,
                        // or one that fails to parse, goes to TryChangeType unchanged.
                        if (propertyInfo.PropertyType == typeof(DateTimeRangeValue))
                        {
                            var drvCodeString = value as string;
                            if (drvCodeString!=null && DateTimeRange.TryParseCodeString(drvCodeString, out var range))
                                value = range.GetInterval();
                        }
                        // When conversion fails, the property is left as it is and no error is
                        // raised.
                        if (VendoDataHelper.TryChangeType(value, propertyInfo.PropertyType, out var newValue))
                            PropertyInvokeHelper.GetOrCreate(propertyInfo).SetValue(this, newValue);
                    }
                }
            };

            lock (_viewModelWithCustomSettingsLocker)
            {
                (_setCustomSettingsOnModelDelegate ??= setCustomSettings)(settings);
                // Only this first-call path calls UIManager.Refresh; the cached-delegate path
                // above returns without it.
                UIManager.Refresh(this);
            }
        }

        IDictionary<string, object> IViewModelWithCustomLayoutSettings.CopyCustomSettingsFromModel()
        {
            // These explicit interface members forward to the protected virtual methods, so
            // subclass overrides also apply to interface callers.
            return CopyCustomSettingsFromModel();
        }

        void IViewModelWithCustomLayoutSettings.CopyCustomSettingsToModel(IDictionary<string, object> settings)
        {
            CopyCustomSettingsToModel(settings);
        }

        private IEnumerable<(PropertyInfo PropertyInfo, VendoPersistStateAttribute persistStateAttribute)>
            GetPersistStateProperties()
        {
            // Considers public properties, including inherited ones, and reads the attribute a
            // second time in the projection.
            var properties = GetType().GetProperties().Where(x => x.GetCustomAttribute<VendoPersistStateAttribute>() != null);
            return properties.Select(x => (x, x.GetCustomAttribute<VendoPersistStateAttribute>()));
        }

        #endregion
        
        #region Private

        #region Switch tabs

        private void SwitchTab(bool left)
        {
            if (!VendoAppPlatform.Current.IsWeb)
                return;

            var data = GetViewTabsData();

            if (!data.IsSupported)
                return;

            var activeIndex = -1;

            if (!data.IsDynamic)
            {
                // Static tabs: the active property holds a tab property's name. If it is null, the
                // first tab's name is used, or "" when there are no tabs.
                var activeTabName = (string)data.ActiveGroupProperty.GetValue(this) ?? (data.Tabs.FirstOrDefault() as PropertyInfo)?.Name ?? "";
                var activeTab = data.Tabs.FirstOrDefault(x => { return (x as PropertyInfo).Name == activeTabName; });
                // An unmatched name yields -1 and the method returns below.
                activeIndex = data.Tabs.IndexOf(activeTab);
            }
            else
            {
                // Dynamic tabs: the active property holds the tab object itself, matched by
                // Equals.
                var activeTab = data.ActiveGroupProperty.GetValue(this)
                                ?? data.Tabs.FirstOrDefault();

                activeIndex = data.Tabs.IndexOf(activeTab);
            }

            if (activeIndex < 0)
                return;

            object nextTab = null;

            // Walks with wraparound, skipping property tabs that IsTabVisible rejects;
            // non-property tabs are always accepted. For example, with 3 tabs, active 0 and left,
            // the index becomes 2; if tab 2 is hidden, it moves on to 1.
            while (nextTab == null)
            {
                var nextTabIndex = left
                    ? activeIndex - 1
                    : activeIndex + 1;

                if (nextTabIndex < 0)
                    nextTabIndex = data.Tabs.Length-1;

                if (nextTabIndex >= data.Tabs.Length)
                    nextTabIndex = 0;

                var tab = data.Tabs.ElementAtOrDefault(nextTabIndex);

                // Reached when an entry in Tabs is null.
                if (tab == null)
                    throw new InvalidOperationException();

                if (!(tab is PropertyInfo) || IsTabVisible(tab as PropertyInfo))
                    nextTab = tab;

                activeIndex = nextTabIndex;
            }

            // Static tabs write back the property name; dynamic tabs write back the object.
            var nextTabValue = nextTab is PropertyInfo pi ? pi.Name : nextTab;

            data.ActiveGroupProperty.SetValue(this, nextTabValue);
        }

        private ViewTabsData GetViewTabsData()
        {
            if (!s_viewsTabsData.TryGetValue(GetType(), out var data))
            {
                // For each public property, this takes the first UIGroup, UILayout and UITabs
                // attribute and keeps those with a group or tabs attribute.
                var tabsProperties =
                    GetType().GetProperties()
                        .Select(p => (p, groupAttr: p.GetCustomAttributes<UIGroupAttribute>().FirstOrDefault()))
                        .Select(a => (a, layoutAttr: a.p.GetCustomAttributes<UILayoutAttribute>().FirstOrDefault()))
                        .Select(a => (a, tabsAttr: a.a.p.GetCustomAttributes<UITabsAttribute>().FirstOrDefault()))
                        .Where(a => a.a.a.groupAttr != null || a.tabsAttr != null)
                        .Select(a => (p: a.a.a.p, propertyGroup: a.a.a.groupAttr, tabGroup: a.tabsAttr, layout: a.a.layoutAttr));

                // A UITabs naming ActiveViewProperty marks dynamic tabs. A UIGroup naming
                // ActiveGroupProperty marks static tabs, and static tabs take priority below.
                var groupTabsProperty = tabsProperties.FirstOrDefault(x => x.tabGroup?.ActiveViewProperty != null);
                var tabPropertiesProperty = tabsProperties.FirstOrDefault(x => x.propertyGroup?.ActiveGroupProperty !=null);

                if (tabPropertiesProperty.propertyGroup != null)
                {
                    var i = 0;
                    // Tabs are properties whose GroupName equals the group-owning property's name.
                    // Explicit UIOrderAttribute values sort first by value. Otherwise the counter
                    // gives 0, 1, 2 in source order, so these can interleave: A(Order 5), B, C
                    // give keys 5, 0, 1 and the order B, C, A.
                    var properties = tabsProperties
                        .Where(x => x.propertyGroup?.GroupName == tabPropertiesProperty.p.Name)
                        .OrderBy(x => (x.layout as UIOrderAttribute)?.Order ?? i++)
                        .ToList();

                    // A missing active-group property throws instead of producing tab data.
                    var activeGroupProperty = GetType().GetProperty(tabPropertiesProperty.propertyGroup.ActiveGroupProperty);

                    if (activeGroupProperty == null)
                        throw new InvalidOperationException();

                    data = new ViewTabsData(activeGroupProperty, properties.Select(x => x.p).ToArray());
                }
                else if (groupTabsProperty.tabGroup != null)
                {
                    var activeGroupProperty = GetType().GetProperty(groupTabsProperty.tabGroup.ActiveViewProperty);

                    if (activeGroupProperty == null)
                        throw new InvalidOperationException();

                    // The tab list is the property's live value and must be an IList, otherwise
                    // this throws.
                    var tabs = (groupTabsProperty.p.GetValue(this) as IList)?.Cast<object>().ToArray() ?? throw new InvalidOperationException();

                    data = new ViewTabsData(activeGroupProperty, tabs);
                }
                else
                {
                    data = new ViewTabsData();
                }

                // Dynamic data is rebuilt on every call. Static and unsupported results are cached
                // for the type.
                if (!data.IsDynamic)
                    s_viewsTabsData[GetType()] = data;
            }

            return data;
        }

        private bool IsTabVisible(PropertyInfo tabProperty)
        {
            // An explicit UIAccess CanReadProperty names a bool property that decides visibility.
            var canReadAttr = tabProperty.GetCustomAttributes<UIAccessAttribute>().FirstOrDefault();

            if (canReadAttr != null && !string.IsNullOrEmpty(canReadAttr.CanReadProperty))
            {
                var prop = GetType().GetProperty(canReadAttr.CanReadProperty);
                if (prop == null)
                    throw new InvalidOperationException();
                return (bool)prop.GetValue(this);
            }

            // Otherwise the convention "<TabName>CanRead" is used: tab Details checks
            // DetailsCanRead, and a missing property means visible.
            var property = GetType().GetProperty(tabProperty.Name + $"CanRead");

            return property == null || (bool)property.GetValue(this);
        }

        /// <summary>
        /// Constructor choice sets the mode. The object[] overload marks the tabs dynamic, the
        /// PropertyInfo[] overload marks them static, and the parameterless one marks them
        /// unsupported.
        /// </summary>
        private class ViewTabsData
        {
            public bool IsDynamic { get; }
            public bool IsSupported { get; } = true;
            public PropertyInfo ActiveGroupProperty { get; }
            public object[] Tabs { get; }

            public ViewTabsData(PropertyInfo activeGroupProperty, object[] tabs)
            {
                ActiveGroupProperty = activeGroupProperty;
                Tabs = tabs;
                IsDynamic = true;
            }

            /// <summary>
            /// Selected for the PropertyInfo[] built in GetViewTabsData, so IsDynamic stays false
            /// and the data is cached.
            /// </summary>
            public ViewTabsData(PropertyInfo activeGroupProperty, PropertyInfo[] tabs)
            {
                ActiveGroupProperty = activeGroupProperty;
                Tabs = tabs.Cast<object>().ToArray();
            }

            public ViewTabsData()
            {
                IsSupported = false;
            }
        }

        #endregion

        private async Task OnViewCreatingCore()
        {
            // Without a window layout manager, which is the case whenever PersistSettings was
            // false, there is no window state to load.
            if (WindowLayoutManager == null)
                return;

            await WindowLayoutManager.LoadState();
        }

        /// <summary>
        /// Returns true to tell OnViewDestroyed to skip the list manager's closing action.
        /// </summary>
        private async Task<bool> OnViewDestroyedCore()
        {
            if (WindowLayoutManager == null)
                return true;

            await WindowLayoutManager.ActionOnViewClosing();
            return false;
        }

        #endregion
    }
}
