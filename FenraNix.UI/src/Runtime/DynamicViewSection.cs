/*
 * Keeps one model object bound to a generated view, builds that view, and nests child sections for
 * partial views, render sections and sections that controls request. Assigning Source wraps the
 * value in a UIModelContext. An incompatible or missing view goes through RecreateView:
 * DetachOldView tears down the old view, the model's prepare function may run behind a spinner or
 * progress window, the platform creates a new UIView, and AttachNewView registers controllers,
 * child sections, bindings, menus and auto-refresh before inserting the content. Synchronize
 * pushes model values into controls and then recurses into visible child sections, while control
 * edits are pulled back by MoveDataFromControl and followed by a root synchronization. Boolean
 * state lives in the one bit field _flag. Every await is followed by an IsDisposed check, because
 * DisposeSectionAsync clears Manager and can run during any awaited event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.Components.States;
using FenraNix.UI.Components.Styles;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Common;
using FenraNix.UI.Controls.Features;
using FenraNix.UI.Controls.Lists;
using FenraNix.UI.Controls.Menus;
using FenraNix.UI.Controls.Panels;
using FenraNix.UI.Controls.Widgets;
using FenraNix.UI.Design;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.Models;
using FenraNix.UI.Design.Views;
using FenraNix.UI.Windows;
using FenraNix.Utils;

namespace FenraNix.UI.Runtime
{
    /// <summary>
    /// The <see cref="DynamicViewSection"/> provides container for one or more windows/pages/screens in <see cref="DynamicViewManager"/>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DynamicViewSection : ISectionController, ICommandExecutor
    {
        // Generic ReSharper warnings:
        // ReSharper disable FunctionComplexityOverflow
        // ReSharper disable ClassNeverInstantiated.Global
        // ReSharper disable ConvertIfStatementToConditionalTernaryExpression
        // ReSharper disable ConvertIfStatementToReturnStatement
        // ReSharper disable ConvertTypeCheckPatternToNullCheck

        #region Constructors

        public DynamicViewSection()
        { }

        #endregion
        #region Fields

        /// <summary>
        /// MoveDataToControls sets this to the binding it is currently pushing.
        /// OnControlPropertyChanged then ignores the control's echo of that push, and
        /// RequestRefresh posts a rebuild instead of running it while the field is set.
        /// </summary>
        private UIViewDataBinding _currentPushingBinding;
        /// <summary>
        /// Holds two-way bindings whose controls reported a change while synchronization was
        /// suppressed. MoveDataToControls pulls them back into the model once the push that caused
        /// them is finished, and removes each one as it is processed.
        /// </summary>
        private readonly List<UIViewDataBinding> _currentPushingBindingDependencies = new List<UIViewDataBinding>();
        /// <summary>
        /// Holds the controls that RefreshViewState coloured or styled on its last pass. The next
        /// pass uses this list to reset every control that is no longer in an error state.
        /// </summary>
        private List<object> _markedControls = new List<object>();
        /// <summary>
        /// Holds the feature-controller registrations whose menus are attached to the current
        /// MenuController. RegisterFeatureControllerInstance adds to it, and
        /// UnregisterFeatureControllers empties it when the menu is detached.
        /// </summary>
        private readonly List<FeatureControllerInfo> _featureControllers = new List<FeatureControllerInfo>();
        /// <summary>
        /// Parallel to View.Logic.FeatureControllerMembers: slot i holds the registration created
        /// for the value that member i currently returns. It is reallocated whenever the member
        /// count changes.
        /// </summary>
        private FeatureControllerInfo[] _featureControllersFromProperties;
        /// <summary>
        /// Captured in DetachOldView when the old view has no FocusedMember binding, and restored
        /// onto the new content in OnCurrentViewChanged. While it is set, CheckActiveMember does
        /// not move focus from the model.
        /// </summary>
        private IViewFocusState _focusStateToRestore;

        // View reloading
        private object _oldContent;
        /// <summary>
        /// Layout info of the control that was just removed from the container. It is passed to
        /// InsertChild for the replacement view, the spinner, the placeholder or the error control,
        /// so each of these gets the same layout info.
        /// </summary>
        private object _oldContentLayoutInfo;
        /// <summary>
        /// The spinner inserted while a slow prepare function runs. It is removed before the new
        /// view or an error control is inserted.
        /// </summary>
        private object _loadingContent;

        /// <summary>
        /// The raw value assigned through Source. It is compared by reference, so assigning the
        /// same object again does nothing.
        /// </summary>
        private object _source;
        /// <summary>
        /// Either the UIModelContext that was passed as Source, or a new one wrapping the value. It
        /// is null when Source is null.
        /// </summary>
        private UIModelContext _viewContext;
        /// <summary>
        /// Cached data state that SectionDataState derived from the nearest ancestor state. It is
        /// recomputed only when _sectionDataStateSource changes.
        /// </summary>
        private IDataState _sectionDataState;
        /// <summary>
        /// The ancestor state that _sectionDataState was derived from. It works as the cache key.
        /// </summary>
        private IDataState _sectionDataStateSource;
        /// <summary>
        /// Created lazily by RegisterControlsToolTips. It is disposed and set to null by
        /// UnregisterControlsToolTips, which RefreshViewState also calls to reset every tooltip.
        /// </summary>
        private IToolTipManager _toolTipManager;
        /// <summary>
        /// ActiveMemberClear sets this on the section and all its ancestors before it posts the
        /// focus clear. A focus gain that arrives first resets it, so the posted clear is skipped
        /// and the ancestor walk in OnFocusedControlChanged stops.
        /// </summary>
        private bool _waitingForUnfocused;

        /// <summary>
        /// Root property name of the control that last held focus in this section. For an ancestor,
        /// it is the root property name of the child section that contains the focused control.
        /// </summary>
        private string _activeMember;
        /// <summary>
        /// Bit set behind every boolean state property. It is read and written only through
        /// GetState and SetState.
        /// </summary>
        private StateFlag _flag;
        #endregion
        #region ISectionController

        /// <summary>
        /// Set once by Initialize and set to null in DisposeSectionAsync. IsDisposed depends only
        /// on this property.
        /// </summary>
        public DynamicViewManager Manager { get; private set; }
        public DynamicViewSection Root => Manager.Root;
        public DynamicViewSection Parent { get; private set; }
        public UIAppContext AppContext => Manager.AppContext;
        /// <summary>
        /// Only sections created through the first Initialize overload have no Parent and count as
        /// root.
        /// </summary>
        public bool IsRoot => Parent is null;
        internal bool IsDisposed => Manager is null;

        /// <summary>
        /// Child sections, created by RegisterPartialSections and RegisterSection. A child removes
        /// itself from this list in its own DisposeSectionAsync.
        /// </summary>
        internal List<DynamicViewSection> Sections { get; } = new List<DynamicViewSection>();

        /// <summary>
        /// The setter starts SetSourceAsync without awaiting it, so view recreation can still be
        /// running when the assignment returns. The binding from the parent's root property writes
        /// through this setter.
        /// </summary>
        internal object Source
        {
            get => _source;
            set => SetSourceAsync(value);
        }
        internal UIModelContext ViewContext => _viewContext;
        internal object ContextData => ViewContext?.Model;
        /// <summary>
        /// Created lazily from the model's runtime type and cached on the context. SetSourceAsync
        /// creates a context only for non-null values, so Model is expected to be set here.
        /// </summary>
        private ModelTypeInfo ContextDataTypeInfo
        {
            get
            {
                var viewContext = ViewContext;
                if (viewContext is null)
                    return null;

                return (ModelTypeInfo)(viewContext.ModelTypeInfo ?? (viewContext.ModelTypeInfo = new ModelTypeInfo(viewContext.Model.GetType())));
            }
        }

        public object Container { get; private set; }
        private UIViewSection ContainerSection { get; set; }
        /// <summary>
        /// An empty proxy section shows no control of its own, so it reports its first child's
        /// content. Otherwise the result is the view content, or, when there is no view, the
        /// placeholder control held by the partial.
        /// </summary>
        public object Content
        {
            get
            {
                if (IsEmptyProxySection)
                    return Sections[0].Content;

                return View?.Content ?? ViewPartial?.Control;
            }
        }
        /// <summary>
        /// The content itself counts when it can close. A section whose container is the parent's
        /// content is embedded and has no window. Otherwise the container is used when it
        /// implements IControlWithClose.
        /// </summary>
        public IControlWithClose Window
        {
            get
            {
                if (Content is IControlWithClose window)
                    return window;

                if (Parent?.Content == Container)
                    return null;

                return Container as IControlWithClose;
            }
        }

        public UIView View { get; private set; }
        internal MenuController MenuController { get; private set; }
        private bool MenuAttached
        {
            get => GetState(StateFlag.MenuAttached);
            set => SetState(StateFlag.MenuAttached, value);
        }
        private bool AutoRefreshAttached
        {
            get => GetState(StateFlag.AutoRefreshAttached);
            set => SetState(StateFlag.AutoRefreshAttached, value);
        }

        /// <summary>
        /// True only for the outermost section that is initializing: when this section is root, or
        /// when no ancestor is initializing.
        /// </summary>
        protected bool IsTopViewInitializing => IsViewInitializing && (IsRoot || !CollectionHelper.RecursiveAny(Parent, x => x.Parent, x => x.IsViewInitializing));
        protected internal bool IsViewInitializing
        {
            get => GetState(StateFlag.IsViewInitializing);
            set => SetState(StateFlag.IsViewInitializing, value);
        }
        protected internal bool IsDataPreparing
        {
            get => GetState(StateFlag.IsDataPreparing);
            set => SetState(StateFlag.IsDataPreparing, value);
        }
        protected internal bool IsDataPreparingFinishing
        {
            get => GetState(StateFlag.IsDataPreparingFinishing);
            set => SetState(StateFlag.IsDataPreparingFinishing, value);
        }
        protected internal bool IsDataPreparingCancelled
        {
            get => GetState(StateFlag.IsDataPreparingCancelled);
            set => SetState(StateFlag.IsDataPreparingCancelled, value);
        }
        protected internal bool IsDataPreparingFailed
        {
            get => GetState(StateFlag.IsDataPreparingFailed);
            set => SetState(StateFlag.IsDataPreparingFailed, value);
        }
        protected internal bool IsMenuRefreshPending
        {
            get => GetState(StateFlag.IsMenuRefreshPending);
            set => SetState(StateFlag.IsMenuRefreshPending, value);
        }
        protected internal bool IsDynamicSection
        {
            get => GetState(StateFlag.IsDynamicSection);
            private set => SetState(StateFlag.IsDynamicSection, value);
        }
        protected internal bool IsClosing
        {
            get => GetState(StateFlag.IsClosing);
            set => SetState(StateFlag.IsClosing, value);
        }
        private bool IsViewInstanceSet
        {
            get => GetState(StateFlag.IsViewInstanceSet);
            set => SetState(StateFlag.IsViewInstanceSet, value);
        }
        private bool IsViewAttached
        {
            get => GetState(StateFlag.IsViewAttached);
            set => SetState(StateFlag.IsViewAttached, value);
        }
        private bool IsRecreatedView
        {
            get => GetState(StateFlag.IsRecreatedView);
            set => SetState(StateFlag.IsRecreatedView, value);
        }
        private bool IsDataBindingSynchronizeSuppressed
        {
            get => GetState(StateFlag.IsDataBindingSynchronizeSuppressed);
            set => SetState(StateFlag.IsDataBindingSynchronizeSuppressed, value);
        }
        private bool IsModelPropertyChangedSuppressed
        {
            get => GetState(StateFlag.IsModelPropertyChangedSuppressed);
            set => SetState(StateFlag.IsModelPropertyChangedSuppressed, value);
        }
        internal UIViewControl ViewPartial { get; private set; }
        internal string ViewSectionPath { get; private set; }
        internal IPropertyDescriptor ViewSectionMember { get; set; }

        internal int Level => CollectionHelper.RecursiveCount(Parent, x => x.Parent);
        /// <summary>
        /// The view content is just a placeholder and child sections exist, so the section only
        /// hosts its children. Attach, detach and container insertion skip the steps that concern
        /// its own controls.
        /// </summary>
        protected bool IsEmptyProxySection => View?.Content is IPlaceholderControl && Sections.Count > 0;

        internal bool HasView => View is not null;
        public ControlVisibilityState ContentState { get; private set; }
        /// <summary>
        /// The setter copies the value to the partial's read-only cache and re-evaluates variants
        /// at once, except during synchronization. In that case SynchronizeCore runs
        /// RefreshVariantVisible itself.
        /// </summary>
        public bool ReadOnly
        {
            get => GetState(StateFlag.IsReadOnly);
            set
            {
                if (GetState(StateFlag.IsReadOnly) == value)
                    return;

                SetState(StateFlag.IsReadOnly, value);
                if (ViewPartial != null)
                    ViewPartial.IsReadOnlyCache = value;
                if (View != null && !IsDataBindingSynchronizeSuppressed)
                    RefreshVariantVisible();
            }
        }
        private IDataState ModelState { get; set; }
        /// <summary>
        /// The root, or any section with its own validated ModelState, returns that state directly
        /// and clears the cache. Other sections derive state from the nearest ancestor state. A
        /// dynamic section takes the item state for its model. A partial section takes the member
        /// state for its root property, for example member "Address" of the parent state, and falls
        /// back to the item state for its model.
        /// </summary>
        private IDataState SectionDataState
        {
            get
            {
                var result = ModelState;
                if (result is not null || IsRoot)
                {
                    _sectionDataStateSource = null;
                    _sectionDataState = null;
                    return result;
                }

                // The loop body is empty. The condition stops at the first ancestor whose
                // SectionDataState is not null, and that getter can itself climb further.
                for (var section = Parent; section != null && result is null; result = section.SectionDataState, section = section.Parent)
                { }

                // Deriving state only when the ancestor state object changes lets repeated
                // synchronizations reuse the same derived state.
                if (_sectionDataStateSource != result)
                {
                    _sectionDataStateSource = result;
                    if (result is null)
                        _sectionDataState = null;
                    else if (IsDynamicSection)
                    {
                     
                        var data = ContextData;
                        if (data != null)
                            _sectionDataState = DataState.GetItemState(result, data);
                    }
                    else
                    {
                        var sectionName = ViewSectionMember?.Name;
                        if (!String.IsNullOrEmpty(sectionName))
                            _sectionDataState = DataState.GetMemberState(result, sectionName);

                        if (_sectionDataState is null && ContextData is { } data)
                            _sectionDataState = DataState.GetItemState(result, data);
                    }
                }

                return _sectionDataState;
            }
        }

        private IStateContainer LayoutStateContainer { get; set; }
        private string LayoutStateContainerPrefix { get; set; }
        protected DateTime ViewReplaceStart { get; private set; }
        protected bool IsPendingFocusRestore => _focusStateToRestore is not null;

        /// <summary>
        /// Initializes a root section. A second call throws because Manager is already set, and a
        /// root starts in the Active visibility state.
        /// </summary>
        internal void Initialize(DynamicViewManager manager, object container)
        {
            if (Manager is not null)
                throw new InvalidOperationException();

            Manager = manager ?? throw new ArgumentNullException(nameof(manager));
            Container = container ?? throw new ArgumentNullException(nameof(container));

            ContentState = ControlVisibilityState.Active;
            OnInitializing();
        }
        /// <summary>
        /// Initializes a child section for a partial control and links the partial back to this
        /// section through SectionCache. The path joins the parent path and the root property name
        /// with ".", so parent "Order" and property "Customer" give "Order.Customer".
        /// </summary>
        internal void Initialize(DynamicViewManager manager, object container, DynamicViewSection parent, UIViewControl viewPartial)
        {
            if (Manager is not null)
                throw new InvalidOperationException();

            Manager = manager ?? throw new ArgumentNullException(nameof(manager));
            Container = container ?? throw new ArgumentNullException(nameof(container));
            Parent = parent ?? throw new ArgumentNullException(nameof(parent));
            ViewPartial = viewPartial ?? throw new ArgumentNullException(nameof(viewPartial));
            viewPartial.SectionCache = this;
            ViewSectionPath = DataHelper.JoinWithoutNullOrEmpty(".", parent.ViewSectionPath, viewPartial.RootProperty.Name);
            ViewSectionMember = viewPartial.RootProperty;

            OnInitializing();
        }
        protected virtual void OnInitializing()
        { }

        #endregion
        #region ViewContext

        /// <summary>
        /// A passed UIModelContext is used as is, and any other non-null value is wrapped. The
        /// model's PropertyChanged handler is removed before _viewContext is replaced, because
        /// ContextData reads through _viewContext. A view compatible with the new descriptor is
        /// kept, and only its validation state is cleared and its data resynchronized. Otherwise
        /// RecreateView builds a new view.
        /// </summary>
        internal async Task SetSourceAsync(object value)
        {
            if (_source == value)
                return;
            if (IsDisposed)
                throw new ObjectDisposedException(nameof(DynamicViewSection));

            _source = value;
            var viewContext = value is null ? null : value as UIModelContext ?? new UIModelContext(value);

            if (_viewContext != viewContext)
            {
                if (_viewContext != null)
                    DetachModelPropertyChangedEvent();

                _viewContext = viewContext;

                if (_viewContext is null)
                {
                    await RecreateView().ConfigureAwait(false);
                }
                else
                {
                    // A recreate is needed when there is no view, the context has no descriptor
                    // yet, or the existing view's descriptor reports that it is not compatible
                    // with the new one.
                    if (View is null || _viewContext.Descriptor is null || View.ContextDescriptor?.IsCompatibleWith((UIContextDescriptor)_viewContext.Descriptor) != true)
                        await RecreateView().ConfigureAwait(false);
                    else
                    {
                        ClearModelState();
                        Synchronize();
                    }
                }
            }
        }

        private void AttachModelPropertyChangedEvent()
        {
            if (ContextData is INotifyPropertyChanged n)
                n.PropertyChanged += OnPropertyChanged;
        }
        private void DetachModelPropertyChangedEvent()
        {
            if (ContextData is INotifyPropertyChanged n)
                n.PropertyChanged -= OnPropertyChanged;
        }
        /// <summary>
        /// A null PropertyName means the whole object changed, so the refresh asks for a rebuild.
        /// The request goes to the manager's background path whenever an immediate synchronize
        /// could interfere: while pushing values, while a command runs, during view initialization,
        /// or when the call comes from a thread other than the manager's SynchronizationContext.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (IsModelPropertyChangedSuppressed)
                return;

            var manager = Manager;
            if (manager is null)
                return;

            var propertyUndefined = e != null && e.PropertyName is null;
            // Optimization: When control dosen't exists OR pushing model value to control is in progress we can bind directly.
            if (IsDataBindingSynchronizeSuppressed || manager.IsCommandExecuting || IsViewInitializing || SynchronizationContext.Current != manager.SynchronizationContext)
                manager.RefreshRequestedFromBackground(this, propertyUndefined);
            else
                RequestRefresh(propertyUndefined);
        }

        #endregion
        #region View

        /// <summary>
        /// Replaces the view in phases: detach the old view, apply injections and run the model's
        /// prepare function, remove the spinner, create the view, attach it, and dispose the old
        /// content. A slow prepare makes this method return early. The posted continuation in
        /// PrepareViewData calls it again with IsDataPreparingFinishing set, which skips the detach
        /// already done and goes on to view creation.
        /// </summary>
        private async Task RecreateView()
        {
            if (IsDisposed)
                return;

            // Re-entry during initialization becomes a rebuild request instead of a nested
            // recreate.
            if (IsViewInitializing)
            {
                RequestRefresh(true);
                return;
            }

            // While a prepare function is still running, a new recreate only marks the running
            // prepare as cancelled. The posted continuation then prepares again with the current
            // model, because IsDataPreparingCancelled is set.
            if (IsDataPreparing)
            {
                if (!IsDataPreparingFinishing)
                {
                    IsDataPreparingCancelled = true;
                    return;
                }
            }
            else
                ViewReplaceStart = DateTime.Now;

            // Sets IsViewInitializing. BeginEdit batches menu changes until the EndEdit in
            // finally. The early returns above come before try, so they skip both.
            OnCurrentViewChanging();
            MenuController?.BeginEdit();

            try
            {
                // After async operation always test IsDisposed - dispose may occur after exception was thrown in DataInitialization or inside ExecuteCommandAsync (in catch block).
                if (!IsDataPreparing && (View != null || ViewPartial != null))
                {
                    // Remembers that a view existed before, so CheckActiveMember applies the
                    // startup focus member only to the first view.
                    IsRecreatedView |= View != null;
                    if (!await DetachOldView().ConfigureAwait(true))
                        return;
                }

                if (!IsDataPreparing || IsDataPreparingCancelled)
                {
                    var model = ContextData;
                    if (model is not null)
                    {
                        var modelInfo = ContextDataTypeInfo;

                        ApplyInjections(model, modelInfo.Injections);
                        if (modelInfo.PrepareFunc != null)
                        {
                            await PrepareViewData(model, modelInfo.PrepareFunc).ConfigureAwait(true);
                            // The prepare did not finish within the wait, so the spinner or
                            // progress window stays up and the posted continuation resumes the
                            // work.
                            if (!IsDataPreparingFinishing)
                                return;
                        }
                    }
                }

                if (_loadingContent != null)
                {
                    RemoveControlFromContainer(Manager.ControlManager, Container, _loadingContent);
                    _loadingContent = null;
                }
                IsDataPreparing = false;

                // PrepareViewData has already inserted the error control, so no view is created.
                if (IsDataPreparingFailed)
                    return;

                if (_viewContext is null)
                    View = null;
                else
                {
                    if (_viewContext.Descriptor is null)
                        _viewContext.Descriptor = Manager.Platform.ModelDescriptorResolver.Create(_viewContext);

                    var settings = CreateViewSettings(false);
                    View = CreateView(_viewContext, settings);
                }

                if (!await AttachNewView().ConfigureAwait(true))
                    return;

                // The old content is disposed only after the new view is attached, which keeps its
                // layout info usable for insertion.
                if (_oldContent != null)
                {
                    OnOldViewDispose(_oldContent);
                    _oldContent = null;
                }
            }
            catch (Exception e)
            {
                // For a root section still initializing or preparing, only this section is
                // disposed. Any other failure closes the root window and disposes the whole tree
                // from the root.
                if (IsDisposed)
                    return;

                await AppContext.ShowExceptionAsync(null, e).ConfigureAwait(true);

                if (IsRoot && (IsViewInitializing || IsDataPreparing))
                    await DisposeSectionAsync().ConfigureAwait(true);
                else
                {
                    var window = Root.Window;
                    window?.Close();

                    await Root.DisposeSectionAsync().ConfigureAwait(true);
                }
            }
            finally
            {
                MenuController?.EndEdit();

                if (!IsDisposed)
                    OnCurrentViewChanged();
            }
        }
        /// <summary>
        /// Tears down the old view roughly in the reverse order of AttachNewView, and returns false
        /// when a handler awaited along the way disposed the section. For a section without a view
        /// it only removes the partial's placeholder.
        /// </summary>
        private async Task<bool> DetachOldView()
        {
            var container = Container;
            var controlManager = Manager.ControlManager;


            DetachModelPropertyChangedEvent();
            ClearModelState();

            _focusStateToRestore = null;

            if (View != null)
            {
                var content = View.Content;
                // An empty proxy never inserted its own placeholder, so the control actually in
                // the container is the content of the first descendant that is not a proxy.
                _oldContent = IsEmptyProxySection ? Sections.Recursive(y => y.Sections).FirstOrDefault(x => !x.IsEmptyProxySection)?.Content : content;
                _oldContentLayoutInfo = controlManager.GetChildLayoutInfo(container, content);
                // Focus is captured only when no FocusedMember binding exists. With such a
                // binding, CheckActiveMember restores focus from the model.
                _focusStateToRestore = View.Logic.FocusedMember is null ? controlManager.GetFocusState(View.Content) : null;

                OnCurrentViewPrepareRemoving();

                // Only a menu controller owned by the content is disposed. A controller taken from
                // the container or the parent is left to its owner.
                if (content is IControlWithMenu menu && menu.MenuController == MenuController)
                {
                    MenuController?.Dispose();
                    MenuController = null;
                }

                if (!IsEmptyProxySection)
                    CleanupLayoutState();

                await RaiseOnViewDetachedAsync().ConfigureAwait(true);
                if (IsDisposed)
                    return false;

                RemoveViewInstance();

                UnregisterAutoRefresh();

                UnregisterMenu();
                UnregisterMenuBindings();
                DetachBindings();

                if (!IsEmptyProxySection)
                {
                    UnregisterVisibilityChanged();
                    UnregisterFocusBinding();

                    UnregisterControlsBindings();
                    UnregisterControlsEvents();
                    UnregisterControlsToolTips();

                    // OnClosed is raised only when window events were registered, which matches
                    // the OnShowing condition in AttachNewView.
                    if (UnregisterWindowEvents())
                    {
                        await RaiseOnClosedAsync().ConfigureAwait(true);
                        if (IsDisposed)
                            return false;
                    }
                }

                // Children are disposed before render sections and the data cache are detached,
                // because each child also unregisters its binding from this view.
                await UnregisterPartialSectionsAsync().ConfigureAwait(true);
                if (IsDisposed)
                    return false;

                DetachRenderSections();
                UnregisterDataCache();

                await RaiseOnViewDestroyedAsync().ConfigureAwait(true);
                if (IsDisposed)
                    return false;

                UnregisterControllers();

                OnCurrentViewRemoving();

                if (!RemoveControlFromContainer(controlManager, container, _oldContent))
                    Debug.WriteLine("Error - DynamicViewSection.DetachOldView: Control not removed form container.");
            }
            else if (ViewPartial != null)
            {
                UnregisterVisibilityChanged();

                _oldContent = ViewPartial.Control;
                _oldContentLayoutInfo = controlManager.GetChildLayoutInfo(container, _oldContent);

                // Children of proxy sections and dynamic sections may have a placeholder that was
                // never inserted into this container, so a failed removal is logged only for the
                // other sections.
                if (!RemoveControlFromContainer(controlManager, container, _oldContent))
                {
                    if (Parent?.IsEmptyProxySection != true && !IsDynamicSection)
                        Debug.WriteLine("Error - DynamicViewSection.DetachOldView: Placeholder not removed form container.");
                }
            }

            return true;
        }

        /// <summary>
        /// Starts the prepare task and waits at most 150 ms for it. A task that finishes in time,
        /// faulted ones included, continues synchronously, and a fault inserts an error control.
        /// Otherwise a root section shows a progress window and awaits the task. A child section
        /// inserts a spinner, and a background task awaits the prepare and then posts RecreateView
        /// back to the manager.
        /// </summary>
        private async Task PrepareViewData(object model, Func<object, IUIProgress, Task> prepare)
        {
            var creatingTask = prepare(model, EmptyProgress.Instance);
            await Task.WhenAny(creatingTask, Task.Delay(150)).ConfigureAwait(true);
            // IsCompleted is also true for a faulted task, so a fast failure counts as finished
            // and RecreateView then stops at IsDataPreparingFailed.
            IsDataPreparingFinishing = creatingTask.IsCompleted;
            IsDataPreparingCancelled = false;
            IsDataPreparingFailed = false;
            if (creatingTask.IsFaulted)
            {
                IsDataPreparingFailed = true;
                InsertErrorControl(creatingTask.Exception?.GetBaseException());
            }

            if (!IsDataPreparingFinishing)
            {
                IsDataPreparing = true;

                // A re-entry after cancellation already has a spinner, so only the background wait
                // is started again.
                if (_loadingContent is null)
                {
                    // If progress is not supporter, show progress form:
                    if (IsRoot)
                    {
                        UIManager.ShowProgressAsync(this, UIBackgroundAction.Create(String.Empty, () => creatingTask));
                        // A failure of the awaited task propagates to the catch block in
                        // RecreateView.
                        await creatingTask.ConfigureAwait(true);

                        IsDataPreparingFinishing = true;
                        return;
                    }

                    var content = Manager.Platform.ControlFactory.CreateSpinnerControl();
                    // When the platform has no spinner, the prepare is awaited in place and no
                    // placeholder is shown.
                    if (content is null)
                    {
                        await creatingTask.ConfigureAwait(true);
                        IsDataPreparingFinishing = true;
                        return;
                    }

                    var containerLayout = GetControlInfo(Container);
                    // Inside a container that stretches vertically the spinner docks to the top.
                    // In any other container it fills.
                    if (content.VisualController is IControlLayoutController clc)
                        clc.Alignment = (containerLayout as IControlLayoutController)?.Alignment.VerticalAlignment == UILayoutAlignment.Stretch ? ControlLayoutAlignment.DockTop : ControlLayoutAlignment.Fill;

                    InsertControlToContainer(Manager.ControlManager, Container, content, _oldContentLayoutInfo);
                    // ViewPartial is always set here, because a non-root section can only be
                    // created through the overload that requires it.
                    ViewPartial.Control = content;
                    _loadingContent = content;
                }

                Task.Run(async () =>
                {
                    Exception ex = null;
                    try
                    {
                        await creatingTask.ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        ex = e;
                    }

                    if (IsDisposed)
                        return;

                    // Marshals completion back through the manager. An exception thrown by the
                    // prepare is shown as an error control before RecreateView continues.
                    Manager.Post(() =>
                    {
                        IsDataPreparingFinishing = true;
                        if (ex != null)
                        {
                            IsDataPreparingFailed = true;
                            InsertErrorControl(ex);
                        }
                        RecreateView();
                    });
                });
            }
        }
        /// <summary>
        /// Registration order matters. Controllers exist before OnViewCreating runs, child sections
        /// and binding handlers exist before AttachBindings subscribes them, and data is
        /// synchronized before the content enters the container, so the content already holds the
        /// model values when inserted. Returns false when an awaited event disposed the section.
        /// </summary>
        private async Task<bool> AttachNewView()
        {
            var container = Container;
            var controlManager = Manager.ControlManager;

            // View:
            if (View != null)
            {
                var content = View.Content;
                if (ViewPartial != null) ViewPartial.Control = content;

                RegisterControllers();
                await RaiseOnViewCreatingAsync().ConfigureAwait(true);
                if (IsDisposed)
                    return false;

                // The nearest menu controller wins: the content's own, then the container's, then
                // the parent's.
                var newMenuController = (content as IControlWithMenu)?.MenuController ?? (container as IControlWithMenu)?.MenuController ?? Parent?.MenuController;
                if (MenuController != newMenuController)
                {
                    MenuController?.EndEdit(); //Hack - only last EndEdit raise change event
                    MenuController = newMenuController;
                    MenuController?.BeginEdit();
                }

                RegisterDataCache();
                RegisterPartialSections();

                // An empty proxy has no controls, window events, focus binding or visibility
                // tracking of its own, because its child sections provide them.
                if (IsEmptyProxySection)
                {
                    // All unnecessary parts of registering section - when section is empty
                }
                else
                {
                    RegisterControlsToolTips();
                    RegisterControlsEvents();
                    RegisterControlsBindings();

                    if (RegisterWindowEvents())
                    {
                        await RaiseOnShowingAsync().ConfigureAwait(true);
                        if (IsDisposed)
                            return false;
                    }

                    RegisterFocusBinding();
                    RegisterVisibilityChanged();
                }

                AttachBindings();
                RegisterMenuBindings();
                RegisterMenu();
                RegisterAutoRefresh();

                if (!IsEmptyProxySection)
                    SetViewInstance();

                Synchronize();

                await RaiseOnViewCreatedAsync().ConfigureAwait(true);
                if (IsDisposed)
                    return false;

                AttachRenderSections();

                if (!IsEmptyProxySection)
                    InsertControlToContainer(controlManager, container, content, _oldContentLayoutInfo);

                await RaiseOnViewAttachedAsync().ConfigureAwait(true);
                if (IsDisposed)
                    return false;
            }
            else if (ViewPartial != null)
            {
                _focusStateToRestore = null;
                var content = Manager.Platform.ControlFactory.CreatePlaceholderControl();
                InsertControlToContainer(controlManager, container, content, _oldContentLayoutInfo);
                ViewPartial.Control = content;

                RegisterVisibilityChanged();
            }
            else
                return true;

            AttachModelPropertyChangedEvent();
            return true;
        }

        /// <summary>
        /// Tears the section down like DetachOldView but tolerates exceptions from event handlers
        /// and leaves the controls in their containers. It removes the section from its parent's
        /// Sections and bindings, and sets Manager to null, which makes IsDisposed true. The
        /// OnViewDestroyed task is started before the fields are cleared but awaited only at the
        /// end.
        /// </summary>
        internal async Task DisposeSectionAsync()
        {
            if (IsDisposed)
                return;

            // After async operation always test IsDisposed - dispose may occur after exception was thrown in DataInitialization or inside ExecuteCommandAsync (in catch block).

            Task onViewDestroyedTask = null;
            if (View != null)
            {
                var content = View.Content;

                if (content is IControlWithMenu menu && menu.MenuController == MenuController)
                {
                    MenuController?.Dispose();
                    MenuController = null;
                }

                if (!IsEmptyProxySection)
                    CleanupLayoutState();

                try
                { await RaiseOnViewDetachedAsync(); }
                catch { }

                RemoveViewInstance();

                UnregisterAutoRefresh();

                UnregisterMenu();
                UnregisterMenuBindings();
                DetachBindings();

                if (!IsEmptyProxySection)
                {
                    UnregisterVisibilityChanged();
                    UnregisterFocusBinding();

                    UnregisterControlsBindings();
                    UnregisterControlsEvents();
                    UnregisterControlsToolTips();

                    if (UnregisterWindowEvents())
                    {
                        try
                        { await RaiseOnClosedAsync(); }
                        catch { }
                    }
                }

                // Children are disposed from the last to the first. Each child unregisters itself
                // from this section while it goes.
                await UnregisterPartialSectionsAsync().ConfigureAwait(true);

                DetachRenderSections();
                UnregisterDataCache();

                try
                { onViewDestroyedTask = RaiseOnViewDestroyedAsync(); }
                catch
                {
                    // ignored
                }

                UnregisterControllers();

                View = null;
            }
            else if (ViewPartial != null)
            {
                UnregisterVisibilityChanged();
                ViewPartial.SectionCache = null;
            }

            if (_viewContext != null)
            {
                DetachModelPropertyChangedEvent();

                _viewContext = null;
                _source = null;
            }

            if (Parent is not null)
            {
                Parent.UnregisterSectionBinding(this);
                Parent.Sections.Remove(this);
            }

            ViewPartial = null;
            Container = null;
            Manager = null;
            Parent = null;

            if (onViewDestroyedTask != null)
            {
                try
                { await onViewDestroyedTask; }
                catch { }
            }
        }
        /// <summary>
        /// Sets IsViewInitializing, which defers synchronization and focus tracking until
        /// OnCurrentViewChanged clears it.
        /// </summary>
        protected virtual void OnCurrentViewChanging() => IsViewInitializing = true;
        protected virtual void OnCurrentViewPrepareRemoving()
        { }
        protected virtual void OnCurrentViewRemoving()
        { }
        protected virtual void OnOldViewDispose(object oldView)
        {
            (oldView as IDisposable)?.Dispose();
        }
        /// <summary>
        /// Clears the initializing flag, restores the focus captured in DetachOldView, and raises
        /// OnShown without awaiting it when the section has a window.
        /// </summary>
        protected virtual void OnCurrentViewChanged()
        {
            IsViewInitializing = false;
            var content = Content;
            if (_focusStateToRestore != null && content != null)
                Manager.ControlManager.RestoreFocusState(content, _focusStateToRestore);

            if (Window != null)
                RaiseOnShownAsync();
        }

        #endregion
        #region Events

        /// <summary>
        /// The descriptor is resolved lazily and cached on the context. The parent view and the
        /// section path are passed so the platform can build a partial view.
        /// </summary>
        private UIView CreateView(UIModelContext context, UIViewModelResolverSettings settings)
        {
            if (context.Descriptor is null)
                context.Descriptor = Manager.Platform.ModelDescriptorResolver.Create(context);

            return Manager.Platform.CreateView((UIContextDescriptor)context.Descriptor, settings, Parent?.View, ViewSectionPath);
        }
        /// <summary>
        /// Any section below the root is built as a partial view, and it inherits read-only mode
        /// from its parent view. Window options apply only to a root hosted in a WindowContainer.
        /// </summary>
        private UIViewModelResolverSettings CreateViewSettings(bool isFeatureController)
        {
            var settings = new UIViewModelResolverSettings
            {
                Model = ContextData,
                Container = Container,
                ViewLevel = Level,
                PartialView = Level > 0,
                ReadOnly = Parent?.View?.ReadOnlyMode is true,
                ApplyStyles = true,
                WindowOptions = IsRoot ? (Container as WindowContainer)?.WindowOptions : null,
                IsFeatureControllerResolveMode = isFeatureController
            };

            return settings;
        }

        private Task RaiseOnViewCreatingAsync()
        {
            return Manager.ExecuteEvent(this, x => x.OnViewCreating, "OnViewCreating");
        }
        private Task RaiseOnViewCreatedAsync()
        {
            return Manager.ExecuteEvent(this, x => x.OnViewCreated, "OnViewCreated");
        }
        /// <summary>
        /// IsViewAttached turns attach and detach into one-shot transitions. Visibility changes and
        /// view replacement can request the same event, and the flag makes sure each one is raised
        /// only once.
        /// </summary>
        private Task RaiseOnViewAttachedAsync()
        {
            if (IsViewAttached)
                return Task.CompletedTask;

            IsViewAttached = true;
            return Manager.ExecuteEvent(this, x => x.OnViewAttached, "OnViewAttached");
        }
        private Task RaiseOnViewDetachedAsync()
        {
            if (!IsViewAttached)
                return Task.CompletedTask;

            IsViewAttached = false;
            return Manager.ExecuteEvent(this, x => x.OnViewDetached, "OnViewDetached");
        }
        private Task RaiseOnViewDestroyedAsync()
        {
            return Manager.ExecuteEvent(this, x => x.OnViewDestroyed, "OnViewDestroyed");
        }

        #endregion

        #region Helpers

        /// <summary>
        /// A section hosted in a render section hands the content to that UIViewSection and its
        /// accessor. Any other section corrects the content layout and inserts it into the
        /// container at the old layout slot.
        /// </summary>
        private void InsertControlToContainer(ControlManager controlManager, object container, object content, object oldContentLayoutInfo)
        {
            if (ContainerSection != null)
            {
                ContainerSection.View = content;
                if (ContainerSection.AttachAccessor != null)
                    ContainerSection.AttachAccessor.Content = content;
            }
            else
            {
                CorrectContentLayout(container, content);
                controlManager.InsertChild(container, content, oldContentLayoutInfo);
            }
        }
        /// <summary>
        /// For a render-section host the removal is only a reset of the accessor and always reports
        /// success. Otherwise the result is whatever RemoveChild reports.
        /// </summary>
        private bool RemoveControlFromContainer(ControlManager controlManager, object container, object oldContent)
        {
            if (ContainerSection != null)
            {
                ContainerSection.View = null;
                if (ContainerSection.AttachAccessor != null)
                    ContainerSection.AttachAccessor.Content = null;

                return true;
            }

            return controlManager.RemoveChild(container, oldContent);
        }
        /// <summary>
        /// Replaces the spinner with an error control. Any exception is swallowed, so showing an
        /// error can never throw.
        /// </summary>
        private void InsertErrorControl(Exception exception, string message = null)
        {
            try
            {
                if (_loadingContent != null)
                {
                    RemoveControlFromContainer(Manager.ControlManager, Container, _loadingContent);
                    _loadingContent = null;
                }

                var content = CreateErrorControl(exception, message);
                InsertControlToContainer(Manager.ControlManager, Container, content, _oldContentLayoutInfo);
            }
            catch { }
        }
        /// <summary>
        /// The exception message is used when no message is given. The control fills its slot with
        /// a minimum height of 80.
        /// </summary>
        private object CreateErrorControl(Exception exception, string message = null)
        {
            var content = Manager.Platform.ControlFactory.CreateErrorControl(message ?? exception.Message, exception);

            // Layout
            if (content is IControl c && c.VisualController is IControlLayoutController layout)
            {
                layout.Alignment = ControlLayoutAlignment.Fill;
                layout.MinHeight = 80;
            }

            return content;
        }
        /// <summary>
        /// Applies only to a Fill content placed in a container whose height is NaN. That content
        /// is switched to DockTop. When the content has no minimum height, one is derived from the
        /// first control with a MinHeight, found by walking down single children. A nested
        /// MinHeight of 150 gives 170, one of 50 gives max(100, 70) = 100, and if none is found the
        /// value is 250.
        /// </summary>
        private void CorrectContentLayout(object container, object content)
        {
            var containerLayout = GetControlInfo(container) as IControlLayoutController;
            if (containerLayout is not null && Double.IsNaN(containerLayout.Height) && GetControlInfo(content) is IControlLayoutController contentLayout && contentLayout.Alignment == ControlLayoutAlignment.Fill)
            {
                if (contentLayout.MinHeight == 0)
                {
                    // Try find minimal height
                    var minHeigth = 250d;
                    // The walk goes from a container only into its single child, and from a
                    // content control into its content. It stops at a container with any other
                    // child count.
                    for (var item = content; item is not null; item = item is IContainerControl cc ? (cc.GetChildren() is { Count: 1 } ch ? ch[0] : null) : (item as IContentControl)?.Content)
                    {
                        if (GetControlInfo(item) is IControlLayoutController l && l.MinHeight > 0)
                        {
                            minHeigth = Math.Max(100, l.MinHeight + 20);
                            break;
                        }
                    }

                    contentLayout.MinHeight = minHeigth;
                }

                contentLayout.Alignment = ControlLayoutAlignment.DockTop;
            }
        }

        #endregion
        #region Partial sections

        /// <summary>
        /// Creates a child section for each partial control of the view. The child is hosted by the
        /// partial control's parent, or by this container when the partial is not rendered. It gets
        /// the partial's render-section host, starts visibility tracking and receives a binding
        /// that feeds it its model.
        /// </summary>
        private void RegisterPartialSections()
        {
            foreach (var partial in View.Partials)
            {
                // Probably not rendered section
                var parentContainer = GetParentControl(partial.Control) ?? Container;
                if (parentContainer is null)
                    throw new Exception("No parent found for child section. Probably view has only one control which is a section (View.Content == Sections[0].Placeholder).");

                var section = CreateViewSection(parentContainer, partial);
                section.ContainerSection = partial.ContainerSection;
                section.RegisterVisibilityChanged();

                RegisterSectionBinding(section);
                Sections.Add(section);
            }
        }
        /// <summary>
        /// Children are disposed from the last to the first. Clear also drops any child that did
        /// not remove itself.
        /// </summary>
        private async Task UnregisterPartialSectionsAsync()
        {
            for (int i = Sections.Count - 1; i >= 0; i--)
                await Sections[i].DisposeSectionAsync().ConfigureAwait(true);

            Sections.Clear();
        }
        /// <summary>
        /// The section is created by the platform, so the child may be a platform-specific
        /// subclass.
        /// </summary>
        private DynamicViewSection CreateViewSection(object container, UIViewControl viewPartial)
        {
            var partial = AppContext.Platform.CreateDynamicViewSection();
            partial.Initialize(Manager, container, this, viewPartial);
            return partial;
        }

        #endregion
        #region ISectionController

        public object RegisterSection(string rootSectionId, object container, string containerId, object model) => RegisterSection(rootSectionId, container, containerId, new Func<object>(() => model));
        /// <summary>
        /// Creates a dynamic child section for a control that hosts sections. Its root id is
        /// "rootSectionId.containerId", for example "Orders" and "3" give "Orders.3", and it is
        /// null when either part is empty. The model factory runs on each read of the root
        /// property, and the child inherits this section's ReadOnly. The returned object is the
        /// handle to pass to UnregisterSection.
        /// </summary>
        public object RegisterSection(string rootSectionId, object container, string containerId, Func<object> model)
        {
            var childrenRootId = !String.IsNullOrEmpty(containerId) && !String.IsNullOrEmpty(rootSectionId) ? rootSectionId + "." + containerId : null;
            var childrenRootProperty = new DelegatePropertyDescriptor(null, typeof(object), childrenRootId, x => model());

            // Control
            var innerControl = Manager.Platform.ControlFactory.CreatePlaceholderControl();

            // Controller information
            var viewControl = new UIViewControl(innerControl) { RootProperty = childrenRootProperty };
            View.Controls.Add(viewControl);

            var viewSection = CreateViewSection(container, viewControl);
            viewSection.IsDynamicSection = true;
            viewSection.ReadOnly = ReadOnly;
            viewSection.RegisterVisibilityChanged();

            RegisterSectionBinding(viewSection);
            Sections.Add(viewSection);

            return viewSection;
        }
        /// <summary>
        /// async void, so the caller cannot observe completion or exceptions. The handle must be a
        /// section returned by RegisterSection.
        /// </summary>
        public async void UnregisterSection(object section)
        {
            var s = (DynamicViewSection)section;
            await s.DisposeSectionAsync().ConfigureAwait(true);
        }

        /// <summary>
        /// Binds the partial's root property, read from this section's model, to the child's
        /// Source. When MoveDataToControls pushes that binding, the Source setter starts
        /// SetSourceAsync on the child.
        /// </summary>
        private void RegisterSectionBinding(DynamicViewSection section)
        {
            var sourceProperty = new DelegatePropertyDescriptor(typeof(DynamicViewSection), typeof(object), nameof(Source), getter: x => ((DynamicViewSection)x).Source, setter: (x, v) => ((DynamicViewSection)x).Source = v);
            var viewBinding = new UIViewDataBinding(section, section, section.ViewPartial.RootProperty, sourceProperty, null, true);

            section.ViewPartial.Bindings.Add(viewBinding);
        }
        /// <summary>
        /// Removes the first binding whose control is the child and drops its handlers. A dynamic
        /// section also removes the UIViewControl that RegisterSection added.
        /// </summary>
        private void UnregisterSectionBinding(DynamicViewSection section)
        {
            if (section.ViewPartial is null)
                return;

            var bindings = section.ViewPartial.Bindings;
            for (var i = bindings.Count - 1; i >= 0; i--)
                if (bindings[i].Control == section)
                {
                    DetachBinding(bindings[i]);
                    bindings.RemoveAt(i);
                    break;
                }

            if (section.IsDynamicSection)
                View.Controls.Remove(section.ViewPartial);
        }

        /// <summary>
        /// For each render section of the view, searches this section and its ancestors for a
        /// control with sections that exposes an accessor of the same name, checking the content
        /// before the container. The first match receives the render view. The accessor is
        /// remembered so DetachRenderSections can empty it.
        /// </summary>
        private void AttachRenderSections()
        {
            var allSections = View.Sections;
            if (allSections.Count == 0)
                return;

            ControlSectionAccessor GetAccessor(object control, UIViewSection renderSection)
            {
                var c = control as IControlWithSections ?? GetControl(control) as IControlWithSections;
                return c?.Sections.FirstOrDefault(x => x.Name == renderSection.Name);
            }

            foreach (var renderSection in allSections)
            {
                for (var section = this; section != null; section = section.Parent)
                {
                    var accessor = GetAccessor(section.Content, renderSection) ?? GetAccessor(section.Container, renderSection);
                    if (accessor != null)
                    {
                        // An occupied accessor is only logged, and the render section stays
                        // unattached.
                        if (accessor.Content != null)
                            Debug.WriteLine("Error - DynamicViewSection.AttachRenderSections: Section content is not null.");
                        else
                        {
                            try
                            {
                                accessor.Content = renderSection.View;
                                renderSection.AttachAccessor = accessor;
                            }
                            catch { }
                        }

                        break;
                    }
                }

                if (renderSection.AttachAccessor == null)
                    Debug.WriteLine("Error - DynamicViewSection.AttachRenderSections: Render section '" + renderSection.Name + "' AttachAccessor is null.");
            }
        }
        private void DetachRenderSections()
        {
            var allSections = View.Sections;
            if (allSections.Count == 0)
                return;

            foreach (var renderSection in allSections)
                if (renderSection.AttachAccessor != null)
                {
                    try
                    { renderSection.AttachAccessor.Content = null; }
                    catch { }
                }
        }

        #endregion
        #region Bindings

        /// <summary>
        /// Connects each control to this section and assigns section root ids. It writes the
        /// control into the model through a capture-instance member, and builds handlers that
        /// AttachBinding subscribes later. A source handler exists only when the source member has
        /// no component type and raises notifications. A target handler exists only for two-way
        /// bindings whose target member raises notifications.
        /// </summary>
        private void RegisterControlsBindings()
        {
            if (View == null)
                return;

            for (var i = 0; i < View.Controls.Count; i++)
            {
                var viewControl = View.Controls[i];
                if (viewControl.Control is IControlWithSectionController c)
                    c.SectionController = this;
                if (viewControl.Control is IControlWithDynamicSections cds && viewControl.RootProperty != null)
                    cds.SectionRootId = viewControl.RootProperty.Name;
                if (viewControl.CaptureControlInstanceProperty?.Setter is { } capSetter)
                {
                    // ReSharper disable once EmptyGeneralCatchClause
                    try
                    { capSetter(ViewContext.Model, viewControl.Control); }
                    catch { }
                }

                foreach (var binding in viewControl.Bindings)
                {
                    if (binding.SourceMember.ComponentType == null && binding.SourceMember is INotifyPropertyDescriptor)
                        binding.OnSourceMemberValueChangedCache = (s, e) => OnModelMemberValueChanged(viewControl, binding);
                    if (!binding.OneWayBinding && binding.TargetMember is INotifyPropertyDescriptor)
                        binding.OnTargetMemberValueChangedCache = (s, e) => OnControlPropertyChanged(viewControl, binding);
                }
            }
        }
        /// <summary>
        /// Mirrors RegisterControlsBindings: it clears controllers, root ids, captured instances
        /// and cached handlers. AttachBinding and DetachBinding only act when a handler is cached,
        /// so clearing the cache after DetachBindings stops both from doing anything.
        /// </summary>
        private void UnregisterControlsBindings()
        {
            foreach (var viewControl in View.Controls)
            {
                if (viewControl.Control is IControlWithSectionController c)
                    c.SectionController = null;
                if (viewControl.Control is IControlWithDynamicSections cds)
                    cds.SectionRootId = null;
                if (viewControl.CaptureControlInstanceProperty?.Setter is { } capSetter)
                {
                    // ReSharper disable once EmptyGeneralCatchClause
                    try
                    { capSetter(ViewContext.Model, null); }
                    catch { }
                }

                foreach (var binding in viewControl.Bindings)
                {
                    binding.OnSourceMemberValueChangedCache = null;
                    binding.OnTargetMemberValueChangedCache = null;
                }

                (viewControl.Control as IControlWithCleanupBindings)?.CleanupBindings();
            }
        }

        /// <summary>
        /// Subscribes a reflection-built delegate to each control event. Events whose handler
        /// signature is not (object, EventArgs-derived) are logged and skipped.
        /// </summary>
        private void RegisterControlsEvents()
        {
            foreach (var binding in View.ControlsEventsBindings)
            {
                var eventDelegate = ActionDelegateWrapper.CreateControlEventDelegate(this, binding);
                if (eventDelegate is null)
                    Debug.WriteLine("Error - DynamicViewSection.RegisterControlsEvents: Unable to create delegate of type " + binding.ControlEvent.EventHandlerType.Name);
                else
                {
                    binding.EventDelegate = eventDelegate;
                    binding.ControlEvent.AddEventHandler(binding.Control, eventDelegate);
                }
            }
        }
        private void UnregisterControlsEvents()
        {
            foreach (var binding in View.ControlsEventsBindings)
                if (binding.EventDelegate is not null)
                    binding.ControlEvent.RemoveEventHandler(binding.Control, binding.EventDelegate);
        }

        /// <summary>
        /// Ordinary bindings run their command through the manager. A Link action uses the link
        /// member's value from the model, or the fixed link value when that is null. ActiveMember
        /// records focus gain. ActiveMemberClear ignores focus moving inside a wrapped control that
        /// is still focused. Otherwise it marks the section chain as waiting and posts the clear,
        /// so a focus gain in between cancels it.
        /// </summary>
        private async Task<bool> ExecuteControlEvent(UIViewControlEventBinding binding, object sender, EventArgs e)
        {
            AppContext.OnPrepareContext();

            if (!binding.IsSpecialAction)
            {
                var executionContext = new CommandExecutionContext(this) { CallerControl = binding.Control, Arguments = e };
                return await Manager.ExecuteMenuItemAsync(executionContext, binding.Command).ConfigureAwait(true);
            }

            if (binding.IsSpecialAction)
                switch (binding.ActionName)
                {
                    case SpecialActionsNames.Link:
                        var link = binding.LinkMember?.Getter(ContextData) ?? binding.LinkValue;
                        if (link != null)
                            return await Manager.ExecuteLinkAsync(this, link, binding.Control).ConfigureAwait(true);

                        return false;
                    case SpecialActionsNames.ActiveMember:
                        OnFocusedControlChanged(sender, true);
                        return true;
                    case SpecialActionsNames.ActiveMemberClear:
                        if (sender is IWrappedControl { Content: var content } && GetControlInfo(content) is IControlFocusController { IsFocused: true })
                            return true;

                        for (var section = this; section != null; section = section.Parent)
                            section._waitingForUnfocused = true;
                        Manager.Post(() =>
                        {
                            if (_waitingForUnfocused)
                                OnFocusedControlChanged(sender, false);
                        });
                        return true;
                }

            return false;
        }

        #endregion
        #region ToolTips

        /// <summary>
        /// The manager is created once, with GetControlToolTipText as its dynamic resolver, and all
        /// previous registrations are dropped before the view's tooltips are registered. A wrapped
        /// control registers its inner content, because that is the control that receives pointer
        /// events.
        /// </summary>
        private void RegisterControlsToolTips()
        {
            // ReSharper disable once ConstantConditionalAccessQualifier
            if (_toolTipManager is null)
            {
                _toolTipManager = Manager.Platform.ControlFactory.CreateToolTipManager();
                if (_toolTipManager is not null)
                    _toolTipManager.DynamicResolver = GetControlToolTipText;
            }

            // ReSharper disable once ConstantConditionalAccessQualifier
            if (_toolTipManager != null)
            {
                _toolTipManager.UnregisterAll();

                foreach (var dataToolTip in View.ToolTips)
                {
                    object c = dataToolTip.Control;
                    if (c is IWrappedControl)
                        c = ((IWrappedControl)c).Content;

                    _toolTipManager.RegisterDynamic(c);
                }
            }
        }
        /// <summary>
        /// Disposes the manager. RefreshViewState calls this and the register method back to back
        /// to reset every tooltip.
        /// </summary>
        private void UnregisterControlsToolTips()
        {
            if (_toolTipManager != null)
            {
                _toolTipManager.UnregisterAll();
                _toolTipManager.Dispose();
                _toolTipManager = null;
            }
        }

        /// <summary>
        /// Looks up a tooltip declared for the control. If there is none, it uses the first wrapper
        /// among at most three entries of the parent-control walk. A text member overrides the
        /// static text with the model value, using the display provider's description, then its
        /// name, or else ToString. Without any declaration the control's caption is returned.
        /// </summary>
        protected string GetControlToolTipText(object control)
        {
            var viewDataToolTip = View.ToolTips.FirstOrDefault(x => x.Control == control);
            if (viewDataToolTip is null)
            {
                var parent = GetParentControl(control).Recursive(GetParentControl).Take(3).OfType<IWrappedControl>().FirstOrDefault();
                if (parent != null)
                    viewDataToolTip = View.ToolTips.FirstOrDefault(x => x.Control == parent);
            }

            if (viewDataToolTip != null)
            {
                var text = viewDataToolTip.Text;

                var component = ViewContext?.Model;
                if (component is not null && viewDataToolTip.TextMember is not null)
                {
                    var value = viewDataToolTip.TextMember.Getter(component);
                    if (value is not null && viewDataToolTip.DisplayProvider is not null)
                        text = viewDataToolTip.DisplayProvider.GetDescription(value) ?? viewDataToolTip.DisplayProvider.GetName(value);
                    else
                        text = value?.ToString();
                }

                return text;
            }

            return (control as IControlWithCaption)?.Caption;
        }
        /// <summary>
        /// Does nothing before a tooltip manager exists. Empty text falls back to dynamic
        /// resolution through GetControlToolTipText.
        /// </summary>
        public void RegisterToolTip(object control, DataStateType stateType, string text)
        {
            if (_toolTipManager != null)
                if (String.IsNullOrEmpty(text))
                    _toolTipManager.RegisterDynamic(control);
                else
                    _toolTipManager.Register(control, stateType, text);
        }

        #endregion
        #region Cache

        /// <summary>
        /// The view logic reads from the manager's shared data cache, with this section's path as
        /// prefix.
        /// </summary>
        private void RegisterDataCache()
        {
            View.Logic.ViewDataCache.Data = Manager.ViewDataCache;
            View.Logic.ViewDataCache.Prefix = ViewSectionPath;
        }
        private void UnregisterDataCache()
        {
            View.Logic.ViewDataCache.Data = null;
            View.Logic.ViewDataCache.Prefix = null;
        }

        #endregion
        #region LayoutStateInfo

        /// <summary>
        /// Layouts are saved into the current state container before it is dropped, so the next
        /// view built over the same container can reload them.
        /// </summary>
        private void CleanupLayoutState()
        {
            if (LayoutStateContainer == null)
                return;

            SaveLayoutState(false);

            LayoutStateContainer = null;
            LayoutStateContainerPrefix = null;
            foreach (var c in View.Controls)
                c.LayoutInfo?.ClearCache();
        }

        #endregion
        #region Active Member

        internal string ActiveMember
        {
            get => _activeMember;
            set => _activeMember = value;
        }

        private void RegisterFocusBinding()
        { }
        private void UnregisterFocusBinding()
        {
            _activeMember = null;
        }

        /// <summary>
        /// Moves focus when the model's FocusedMember, or on a first view the startup member, names
        /// a member other than the current one. A composite name walks child sections by root
        /// property name. "A.B.C" with "A" found but its view not loaded stops at "A" and stores
        /// "B.C" on it. A missing section aborts.
        /// </summary>
        private void CheckActiveMember()
        {
            if (IsPendingFocusRestore)
                return;

            string activeMember = null;

            // Active member from binded property:
            if (View.Logic.FocusedMember != null)
                activeMember = (string)View.Logic.FocusedMember.Getter(ContextData);
            // Startup active member:
            if (activeMember is null && IsViewInitializing && !IsRecreatedView && !String.IsNullOrEmpty(View.Logic.StartupActiveMemberName))
                activeMember = View.Logic.StartupActiveMemberName;

            // Change focus only when necessary:
            if (activeMember != null && activeMember != _activeMember)
            {
                var section = this;

                // If composite ("Customer.FirstName") find related section:
                if (activeMember.Contains("."))
                {
                    var parts = activeMember.Split('.');
                    var i = 0;
                    for (; i < parts.Length - 1 && section != null && section.View != null; i++)
                        section = section.Sections.FirstOrDefault(x => x.ViewPartial.RootProperty.Name == parts[i]);

                    if (section is null)
                        return;

                    activeMember = i + 1 < parts.Length ? String.Join(".", parts.Skip(i)) : parts[i];

                    if (section.View is null) // Not loaded
                    {
                        section._activeMember = activeMember;
                        return;
                    }
                }

                // Focus related control:
                foreach (var viewControl in section.View.Controls)
                    if (viewControl.RootProperty?.Name == activeMember)
                    {
                        // A control that is itself a section is focused through its container.
                        var container = (viewControl.Control as DynamicViewSection)?.Container ?? viewControl.Control;
                        if (GetControlInfo(container) is IControlFocusController focus)
                        {
                            section._activeMember = activeMember;
                            focus.Select();
                        }

                        break;
                    }
            }
        }
        /// <summary>
        /// Ignored during view initialization. On focus gain, finds the root property of the
        /// focused control or its wrapper, then walks up the chain: each section stores the member,
        /// and its parent stores the child's root property name. For FirstName inside child
        /// "Customer", the child gets "FirstName" and the parent gets "Customer". A loss is
        /// propagated only while sections are still waiting.
        /// </summary>
        private void OnFocusedControlChanged(object control, bool hasFocus)
        {
            if (IsViewInitializing)
                return;

            var activeMember = (string)null;

            if (hasFocus)
            {
                _waitingForUnfocused = false;

                var ci = GetControlInfo(control);
                if (ci?.Parent is IWrappedControl wrapper) 
                    control = wrapper;

                foreach (var c in View.Controls)
                    if (c.Control == control || GetControl(c.Control) == control)
                    {
                        activeMember = c.RootProperty?.Name;
                        break;
                    }
            }

            if (_activeMember != activeMember)
            {
                var changed = new List<DynamicViewSection>(2);

                for (var section = this; section != null; section = section.Parent)
                {
                    // Eliminates unwanted assignments when focus changes form outer control (its comboBox) to internal one (eg. datepicker inside comboBox).
                    if (!hasFocus && !section._waitingForUnfocused)
                        break;
                    // Clearing the flag on the way up means a second posted clear for the same
                    // chain stops at once.
                    section._waitingForUnfocused = false;

                    // Apply new value:
                    if (section._activeMember != activeMember)
                    {
                        section._activeMember = activeMember;
                        if (section.View.Logic.FocusedMember != null)
                            changed.Add(section);
                    }

                    // Calculate value for next synchronize call (dependent object):
                    activeMember = hasFocus ? section.ViewPartial?.RootProperty?.Name : null;
                }

                if (changed.Count > 0)
                {
                    var viewsChanged = false;

                    // Setters run from the topmost changed section down. Synchronization is
                    // suppressed during each write, so the model's own change event does not push
                    // back into the controls, and the root synchronizes once at the end.
                    for (var i = changed.Count - 1; i >= 0; i--)
                    {
                        var changedSection = changed[i];
                        var oldSuppressed = changedSection.IsDataBindingSynchronizeSuppressed;
                        changedSection.IsDataBindingSynchronizeSuppressed = true;

                        try
                        {
                            // Focusable View always have only one property
                            if (changedSection.View.Logic.FocusedMember?.Setter != null
                                && !Equals(changedSection.View.Logic.FocusedMember.Getter((changedSection.ContextData)), changedSection._activeMember))
                            {
                                changedSection.View.Logic.FocusedMember.Setter((changedSection.ContextData), changedSection._activeMember);
                                viewsChanged = true;
                            }
                        }
                        finally
                        {
                            changedSection.IsDataBindingSynchronizeSuppressed = oldSuppressed;
                        }
                    }

                    if (viewsChanged)
                        Manager.Root.Synchronize();
                }
            }
        }

        #endregion
        #region Visibility

        /// <summary>
        /// Subscribes OnVisibleChanged on the content's layout and on each layout above it, up to
        /// the container. A layout without a parent continues at the container. The walk stops at
        /// the container, at a self-parent or at null. UnregisterVisibilityChanged must see the
        /// same Content to walk the same path.
        /// </summary>
        private void RegisterVisibilityChanged()
        {
            ContentState = CalculateVisibilityState();

            var content = Content;
            var layout = GetControlInfo(content);
            while (layout != null)
            {
                layout.VisibleChanged += OnVisibleChanged;

                if (layout.Control == Container)
                    break;

                var parent = layout.Parent ?? Container as IControl;
                if (parent is null || parent == layout.Control)
                    break;

                layout = GetControlInfo(parent);
            }
        }
        private void UnregisterVisibilityChanged()
        {
            var content = Content;
            var layout = GetControlInfo(content);

            while (layout != null)
            {
                layout.VisibleChanged -= OnVisibleChanged;

                if (layout.Control == Container)
                    break;

                var parent = layout.Parent ?? Container as IControl;
                if (parent is null || parent == layout.Control)
                    break;

                layout = GetControlInfo(parent);
            }
        }
        /// <summary>
        /// Crossing the Visible boundary raises attached or detached. The same transition and state
        /// are applied to empty proxy ancestors, since they show nothing of their own. When the
        /// root is visible and the parent is not initializing, the top proxy, or the parent, is
        /// resynchronized. Menus are attached only in the Active state and auto-refresh from
        /// Visible upward, for the top section and its subtree.
        /// </summary>
        private async void OnVisibleChanged(object sender, EventArgs e)
        {
            if (IsDisposed)
                return;

            var state = CalculateVisibilityState();
            var oldState = ContentState;

            if (oldState != state)
            {
                ContentState = state;
                if (oldState <= ControlVisibilityState.Visible && state >= ControlVisibilityState.Visible)
                    await RaiseOnViewAttachedAsync();
                else if (oldState >= ControlVisibilityState.Visible && state < ControlVisibilityState.Visible)
                    await RaiseOnViewDetachedAsync();

                var topView = this;
                var topParent = Parent;

                var p = topParent;
                for (; p != null && p.IsEmptyProxySection; p = p.Parent)
                {
                    if (oldState <= ControlVisibilityState.Visible && state >= ControlVisibilityState.Visible)
                        await p.RaiseOnViewAttachedAsync();
                    else if (oldState >= ControlVisibilityState.Visible && state < ControlVisibilityState.Visible)
                        await p.RaiseOnViewDetachedAsync();

                    p.ContentState = state;
                    topParent = p;
                    topView = p;
                }

                if (Parent != null && !Parent.IsViewInitializing && Root.ContentState >= ControlVisibilityState.Visible)
                {
                    if (!topParent.IsDataBindingSynchronizeSuppressed)
                        topParent.Synchronize();

                    if (topView.View != null)
                    {
                        if (state == ControlVisibilityState.Active)
                            topView.RegisterMenu(true);
                        else
                            topView.UnregisterMenu(true);

                        if (state >= ControlVisibilityState.Visible)
                            topView.RegisterAutoRefresh(true);
                        else
                            topView.UnregisterAutoRefresh(true);
                    }
                }
            }
        }

        #endregion

        #region Bindings

        /// <summary>
        /// Subscribes the handlers cached by RegisterControlsBindings. Source handlers go on the
        /// current ContextData, so DetachBindings must run before that object changes.
        /// </summary>
        private void AttachBindings()
        {
            foreach (var c in View.Controls)
                foreach (var b in c.Bindings)
                    AttachBinding(b);
        }
        private void DetachBindings()
        {
            foreach (var c in View.Controls)
                foreach (var b in c.Bindings)
                    DetachBinding(b);
        }

        private void AttachBinding(UIViewDataBinding binding)
        {
            if (binding.OnSourceMemberValueChangedCache is { } sourceHandler)
                ((INotifyPropertyDescriptor)binding.SourceMember).AddValueChanged(ContextData, sourceHandler);
            if (binding.OnTargetMemberValueChangedCache is { } targetHandler)
                ((INotifyPropertyDescriptor)binding.TargetMember).AddValueChanged(binding.Control, targetHandler);
        }
        private void DetachBinding(UIViewDataBinding binding)
        {
            if (binding.OnSourceMemberValueChangedCache is { } sourceHandler)
                ((INotifyPropertyDescriptor)binding.SourceMember).RemoveValueChanged(ContextData, sourceHandler);
            if (binding.OnTargetMemberValueChangedCache is { } targetHandler)
                ((INotifyPropertyDescriptor)binding.TargetMember).RemoveValueChanged(binding.Control, targetHandler);
        }

        private void RegisterControllers()
        {
            var viewContext = ViewContext;
            foreach (var c in View.Logic.Controllers)
                RegisterController(c, viewContext, false);
        }
        private void UnregisterControllers()
        {
            foreach (var c in View.Logic.Controllers)
                UnregisterController(c, false);
        }

        /// <summary>
        /// The instance is resolved from the model when the types match, then from the context's
        /// controllers, then from custom type descriptor instances, and is otherwise created.
        /// OwnInstance is true for anything not taken from the model or the context controllers,
        /// and such instances are disposed on unregister. Owner-less menu items get the controller,
        /// for groups, or the command context as owner, and are flagged for clearing.
        /// </summary>
        private void RegisterController(UIViewLogicController controller, UIModelContext dataContext, bool isFeatureController)
        {
            var sameInstance = dataContext.Model.GetType() == controller.InstanceType ? dataContext.Model : dataContext.Controllers.FirstOrDefault(x => x.GetType() == controller.InstanceType);
            var instance = sameInstance ?? dataContext.CustomTypeDescriptorControllerInstances.FirstOrDefault(x => x.GetType() == controller.InstanceType) ?? CreateControllerInstance(controller.InstanceType, ContextData);
            if (instance == null)
                return;

            controller.Instance = instance;
            controller.OwnInstance = controller.Instance != sameInstance;
            controller.Context = new UIControllerCommandContext(dataContext.Model, controller.Instance);
            if (instance != dataContext.Model)
                ApplyInjections(instance, controller.Injections);

            foreach (var command in controller.Items)
                if (command.Item is IUIMenuItemWithOwner menuItem && menuItem.Owner == null)
                {
                    menuItem.Owner = (command.Item is IUICommandGroup ? (object)controller.Context.Controller : controller.Context);
                    command.NeedClearOwnerOnViewRelease = true;
                }

            // The model's own changes already arrive through OnPropertyChanged, and feature
            // controllers have their own handler, so only the remaining controllers are watched
            // here.
            if (controller.Instance is INotifyPropertyChanged n && !isFeatureController && controller.Instance != dataContext.Model)
                n.PropertyChanged += OnControllerPropertyChanged;
        }
        private void UnregisterController(UIViewLogicController controller, bool isFeatureController)
        {
            if (controller.Instance is INotifyPropertyChanged n && !isFeatureController)
                n.PropertyChanged -= OnControllerPropertyChanged;

            IUIMenuItemWithOwner menuItem;
            foreach (var command in controller.Items)
                if (command.NeedClearOwnerOnViewRelease && (menuItem = command.Item as IUIMenuItemWithOwner) != null)
                {
                    menuItem.Owner = null;
                    command.NeedClearOwnerOnViewRelease = false;
                }
            if (controller.OwnInstance)
            {
                (controller.Instance as IDisposable)?.Dispose();
                controller.Instance = null;
                controller.OwnInstance = false;
            }
            controller.Context = null;
        }
        /// <summary>
        /// Same routing as OnPropertyChanged, without the suppression and initialization checks.
        /// </summary>
        private void OnControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var manager = Manager;
            var propertyUndefined = e != null && e.PropertyName is null;

            if (SynchronizationContext.Current != manager.SynchronizationContext || manager.IsCommandExecuting)
                manager.RefreshRequestedFromBackground(this, propertyUndefined);
            else
                RequestRefresh(propertyUndefined);
        }

        /// <summary>
        /// Model and Parent sources inject the context data directly. Any other source is resolved
        /// by property type in priority order: this section, the nearest ancestor context data of
        /// that type, the app context, the platform, the platform kind, the platform system name
        /// for a string named "SystemName", and finally a service for class or interface types. A
        /// property typed object therefore receives the section. Each injection swallows its own
        /// failure.
        /// </summary>
        private void ApplyInjections(object controllerInstance, IList<UIPropertyInject> injections)
        {
            for (var i = 0; i < injections.Count; i++)
            {
                var injection = injections[i];
                try
                {
                    switch (injection.Source)
                    {
                        case UIInjectSource.Model:
                            injection.Property.Setter(controllerInstance, ContextData);
                            break;
                        case UIInjectSource.Parent:
                            injection.Property.Setter(controllerInstance, Parent?.ContextData);
                            break;
                        default:
                            {
                                var propertyType = injection.Property.Type;
                                object valueToInject = null;

                                // Conditional injection:
                                if (propertyType.IsInstanceOfType(this))
                                    valueToInject = this;
                                else
                                {
                                    var context = FindContextData(propertyType);
                                    if (context != null)
                                        valueToInject = context;
                                    else if (propertyType.IsInstanceOfType(Manager.AppContext))
                                        valueToInject = Manager.AppContext;
                                    else if (propertyType.IsInstanceOfType(Manager.Platform))
                                        valueToInject = Manager.Platform;
                                    else if (propertyType == typeof(UIPlatformKind))
                                        valueToInject = Manager.Platform.Kind;
                                    else if (propertyType == typeof(String) && injection.Property.Name == "SystemName")
                                        valueToInject = Manager.Platform.SystemName;
                                    else if (propertyType.IsClass || propertyType.IsInterface)
                                        valueToInject = AppContext.GetService(propertyType);
                                }

                                if (valueToInject != null)
                                    injection.Property.Setter(controllerInstance, valueToInject);
                                break;
                            }
                    }
                }
                // ReSharper disable once EmptyGeneralCatchClause
                catch
                {

                }
            }
        }

        #endregion
        #region Menu

        /// <summary>
        /// The click handler is stored on the binding so the exact delegate can be removed later.
        /// Buttons whose command produces a menu result get the command and an executor that runs
        /// the chosen link.
        /// </summary>
        private void RegisterMenuBindings()
        {
            foreach (var commandBinding in View.CommandBindings)
            {
                commandBinding.ClickEventHandler = (s, e) => OnMenuButtonClick(commandBinding, (e as MenuSourceButtonClickEventArgs)?.Caller);
                commandBinding.Control.Click += commandBinding.ClickEventHandler;

                if (commandBinding.Command is IUIMenuItemWithMenuResultInfo { HasMenuResult: true } && commandBinding.Control is MenuSourceButton button)
                {
                    button.DynamicMenuCommand = commandBinding.Command;
                    button.DynamicMenuExecutor = x => ExecuteLinkAsync(x);
                }
            }
        }
        private void UnregisterMenuBindings()
        {
            foreach (var commandBinding in View.CommandBindings)
            {
                commandBinding.Control.Click -= commandBinding.ClickEventHandler;
                commandBinding.ClickEventHandler = null;

                if (commandBinding.Control is MenuSourceButton button)
                {
                    button.DynamicMenuCommand = null;
                    button.DynamicMenuExecutor = null;
                }
            }
        }

        /// <summary>
        /// async void event handler. It stops when the section is disposed or has no view, and
        /// makes the app context current before running the command.
        /// </summary>
        private async void OnMenuButtonClick(UIViewCommandBinding binding, object caller)
        {
            // ReSharper disable once ConstantConditionalAccessQualifier
            if (IsDisposed || !HasView)
                return;
            Manager.Platform.EnsureAppContext(Manager.AppContext);

            // Execute
            var executionContext = new CommandExecutionContext(this) { CallerControl = caller };
            await Manager.ExecuteMenuItemAsync(executionContext, binding.Command).ConfigureAwait(true);
        }

        /// <summary>
        /// On mobile platforms, non-root sections attach menus only while Active. The view menu is
        /// added between attaching and attached events, and feature controllers follow. Recursion
        /// reaches only active child sections with a view. MenuAttached is set even without a menu
        /// controller, which prevents a second attach.
        /// </summary>
        private void RegisterMenu(bool recursive = false)
        {
            if (ContentState != ControlVisibilityState.Active && !IsRoot && Manager.Platform.Kind == UIPlatformKind.Mobile)
                return;

            var menuController = MenuController;
            menuController?.BeginEdit();
            try
            {
                if (!MenuAttached)
                {
                    if (menuController != null)
                    {
                        if (View.Menu != null)
                        {
                            RaiseOnMenuAttaching(null);
                            menuController.Menus.Add(View.Menu);
                            RaiseOnMenuAttached(null);
                        }

                        RegisterFeatureControllers(menuController);
                    }
                    if (recursive)
                    {
                        foreach (var section in Sections)
                            if (section.View != null && section.ContentState == ControlVisibilityState.Active)
                                section.RegisterMenu(true);
                    }

                    MenuAttached = true;
                }
            }
            finally
            {
                menuController?.EndEdit();
            }
        }
        /// <summary>
        /// Recursion reaches every child with a view, whatever its visibility, so hidden subtrees
        /// also lose their menus.
        /// </summary>
        private void UnregisterMenu(bool recursive = false)
        {
            var menuController = MenuController;
            menuController?.BeginEdit();
            try
            {
                if (MenuAttached)
                {
                    if (View.Menu != null)
                    {
                        menuController?.Menus.Remove(View.Menu);
                        RaiseOnMenuDetached(null);
                    }

                    UnregisterFeatureControllers(menuController);

                    if (recursive)
                    {
                        foreach (var section in Sections)
                            if (section.View != null)
                                section.UnregisterMenu(true);
                    }

                    MenuAttached = false;
                }
            }
            finally
            {
                menuController?.EndEdit();
            }
        }

        private void RaiseOnMenuAttaching(FeatureControllerInfo featureControllerInfo)
        {
            Manager.ExecuteEvent(this, featureControllerInfo, x => x.OnMenuAttaching, nameof(UIModelEvents.OnMenuAttaching));
        }
        private void RaiseOnMenuAttached(FeatureControllerInfo featureControllerInfo)
        {
            Manager.ExecuteEvent(this, featureControllerInfo, x => x.OnMenuAttached, nameof(UIModelEvents.OnMenuAttached));
        }
        private void RaiseOnMenuDetached(FeatureControllerInfo featureControllerInfo)
        {
            Manager.ExecuteEvent(this, featureControllerInfo, x => x.OnMenuDetached, nameof(UIModelEvents.OnMenuDetached));
        }

        #endregion
        #region Auto Refresh

        /// <summary>
        /// Only controllers with a positive refresh interval are scheduled. The recursion reaches
        /// children that are at least Visible, and AutoRefreshAttached keeps the section from
        /// scheduling twice.
        /// </summary>
        private void RegisterAutoRefresh(bool recursive = false)
        {
            if (!AutoRefreshAttached)
            {
                foreach (var controller in View.Logic.Controllers)
                {
                    if (controller.Events.AutoRefreshInterval is not { Ticks: > 0 })
                        continue;

                    Manager.EnableAutoRefresh(this, controller, (TimeSpan)controller.Events.AutoRefreshInterval);
                }
                if (recursive)
                {
                    foreach (var section in Sections)
                        if (section.View != null && section.ContentState >= ControlVisibilityState.Visible)
                            section.RegisterAutoRefresh(true);
                }

                AutoRefreshAttached = true;
            }
        }
        private void UnregisterAutoRefresh(bool recursive = false)
        {
            if (AutoRefreshAttached)
            {
                foreach (var controller in View.Logic.Controllers)
                {
                    if (controller.Events.AutoRefreshInterval is not { Ticks: > 0 })
                        continue;

                    Manager.TryDisableAutoRefresh(this, controller);
                }
                if (recursive)
                {
                    foreach (var section in Sections)
                        if (section.View != null)
                            section.UnregisterAutoRefresh(true);
                }

                AutoRefreshAttached = false;
            }
        }

        #endregion

        #region Window Events

        /// <summary>
        /// A non-root section never subscribes to a real IWindow, only to other closable content.
        /// The return value tells callers whether OnShowing or OnClosed should be raised.
        /// </summary>
        private bool RegisterWindowEvents()
        {
            if (Window is { } window)
            {
                if (window is IWindow && !IsRoot)
                    return false;

                window.CloseButtonClicked += OnWindowCloseButtonClicked;
                window.Closed += OnWindowClosed;

                return true;
            }

            return false;
        }
        private bool UnregisterWindowEvents()
        {
            if (Window is { } window)
            {
                if (window is IWindow && !IsRoot)
                    return false;

                window.CloseButtonClicked -= OnWindowCloseButtonClicked;
                window.Closed -= OnWindowClosed;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Disposal is started without awaiting, so the handler returns at once.
        /// </summary>
        private void OnWindowClosed(object sender, EventArgs e)
        {
            DisposeSectionAsync();
        }
        /// <summary>
        /// The close button runs the cancel logic, and any failure is shown instead of escaping the
        /// async void handler.
        /// </summary>
        private async void OnWindowCloseButtonClicked(object sender, EventArgs e)
        {
            try
            {
                await Manager.ExecuteCancelCoreAsync(this).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                await ShowExceptionAsync(ex).ConfigureAwait(true);
            }
        }

        private Task RaiseOnClosedAsync()
        {
            return Manager.ExecuteEvent(this, x => x.OnClosed, nameof(UIModelEvents.OnClosed));
        }
        private Task RaiseOnShownAsync()
        {
            return Manager.ExecuteEvent(this, x => x.OnShown, nameof(UIModelEvents.OnShown));
        }
        private Task RaiseOnShowingAsync()
        {
            return Manager.ExecuteEvent(this, x => x.OnShowing, nameof(UIModelEvents.OnShowing));
        }

        #endregion
        #region Features

        /// <summary>
        /// True when the object is anything that belongs to this section's context: the context,
        /// its model, one of its controllers or feature controllers, a view-logic or feature
        /// controller instance, this section or its manager.
        /// </summary>
        public bool IsThisContext(object context)
        {
            return context is not null && ViewContext is { } m && (context == m
                || context == m.Model
                || m.Controllers.Contains(context)
                || m.FeatureControllers.Contains(context)
                || View?.Logic.Controllers.Any(x => x.Instance == context) == true
                || _featureControllers.Any(x => x.ControllerInstance == context)
                || context == this || context == Manager);
        }

        /// <summary>
        /// Feature controllers supplied by the context are not owned. Default controller types are
        /// instantiated with the context data, skipped when creation returns null, and owned, so
        /// unregistering disposes them.
        /// </summary>
        private void RegisterFeatureControllers(MenuController menuController)
        {
            var contextData = ContextData;
            foreach (var controller in ViewContext.FeatureControllers)
                RegisterFeatureControllerInstance(menuController, controller, false);

            foreach (var controllerType in View.Logic.DefaultFeatureControllerTypes)
            {
                var controllerInstance = CreateControllerInstance(controllerType, contextData);
                if (controllerInstance is null)
                    continue;

                RegisterFeatureControllerInstance(menuController, controllerInstance, true);
            }
        }
        private void UnregisterFeatureControllers(MenuController menuController)
        {
            foreach (var controller in _featureControllers)
                UnregisterFeatureController(controller, menuController, true);

            _featureControllers.Clear();
            _featureControllersFromProperties = null;
        }

        /// <summary>
        /// Each feature controller gets its own context over the same model that resolves only that
        /// controller, with the parent context's filter. Its view is created in feature-controller
        /// mode and supplies the menu, command bindings and shortcuts.
        /// </summary>
        private FeatureControllerInfo RegisterFeatureControllerInstance(MenuController menuController, object controller, bool ownController)
        {
            var contextData = ContextData;
            var context = new UIModelContext(contextData, controller)
            {
                OnlySpecifiedControllers = true
            };
            context.InheritFilter(ViewContext);

            var uiView = CreateView(context, CreateViewSettings(true));
            var controllerInfo = new FeatureControllerInfo(controller, ownController, uiView, context);
            _featureControllers.Add(controllerInfo);

            RegisterFeatureController(controllerInfo, menuController);

            return controllerInfo;
        }
        private void RegisterFeatureController(FeatureControllerInfo controllerInfo, MenuController menuController)
        {
            // Feature controllers are not updated after execute commands, but will update on menu refresh:
            // - ExecuteCommandAsync - commandExecutionRootSection.RefreshOrRebuildMenu();
            // - OnControlVisibilityChanged
            // - RefreshRequestedFromBackground (feature controller property changes and model member changes)

            foreach (var controller in controllerInfo.View.Logic.Controllers)
                RegisterController(controller, controllerInfo.Context, true);

            // The caller falls back to the button itself when the click carries no caller.
            foreach (var commandBinding in controllerInfo.View.CommandBindings)
            {
                commandBinding.ClickEventHandler = (s, e) => OnMenuButtonClick(commandBinding, (e as MenuSourceButtonClickEventArgs)?.Caller ?? commandBinding.Control);
                commandBinding.Control.Click += commandBinding.ClickEventHandler;

                if (commandBinding.Command is IUIMenuItemWithMenuResultInfo { HasMenuResult: true } && commandBinding.Control is MenuSourceButton button)
                {
                    button.DynamicMenuCommand = commandBinding.Command;
                    button.DynamicMenuExecutor = x => ExecuteLinkAsync(x);
                }
            }

            if (controllerInfo.View.Menu != null)
            {
                // Button states are refreshed before the menu is added, so the menu appears with
                // current status.
                RefreshMenuManager(controllerInfo.View);

                RaiseOnMenuAttaching(controllerInfo);
                menuController.Menus.Add(controllerInfo.View.Menu);
                RaiseOnMenuAttached(controllerInfo);
            }

            if (controllerInfo.ControllerInstance is INotifyPropertyChanged n)
                n.PropertyChanged += OnFeatureControllerPropertyChanged;

            foreach (var controller in controllerInfo.View.Logic.Controllers)
            {
                if (controller.Events.AutoRefreshInterval is { Ticks: > 0 })
                    Manager.EnableAutoRefresh(this, controller, controller.Events.AutoRefreshInterval.Value, controllerInfo);
            }
        }
        /// <summary>
        /// Reverses RegisterFeatureController. The controller instance is disposed only when it is
        /// owned and dispose is true. Rebuilds and property swaps pass false so the instance
        /// survives.
        /// </summary>
        private void UnregisterFeatureController(FeatureControllerInfo controllerInfo, MenuController menuController, bool dispose)
        {
            foreach (var controller in controllerInfo.View.Logic.Controllers)
            {
                if (controller.Events.AutoRefreshInterval is { Ticks: > 0 })
                    Manager.TryDisableAutoRefresh(this, controller);
            }

            if (controllerInfo.ControllerInstance is INotifyPropertyChanged n)
                n.PropertyChanged -= OnFeatureControllerPropertyChanged;

            if (controllerInfo.View.Menu != null)
            {
                menuController?.Menus.Remove(controllerInfo.View.Menu);
                RaiseOnMenuDetached(controllerInfo);
            }

            foreach (var commandBinding in controllerInfo.View.CommandBindings)
            {
                commandBinding.Control.Click -= commandBinding.ClickEventHandler;
                commandBinding.ClickEventHandler = null;

                if (commandBinding.Control is MenuSourceButton button)
                {
                    button.DynamicMenuCommand = null;
                    button.DynamicMenuExecutor = null;
                }
            }

            foreach (var controller in controllerInfo.View.Logic.Controllers)
                UnregisterController(controller, true);

            if (controllerInfo.OwnControllerInstance && dispose)
            {
                if (controllerInfo.ControllerInstance is IDisposable d)
                {
                    try
                    {
                        d.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                    }
                }
            }
        }

        /// <summary>
        /// A null property name asks for the controller's view to be rebuilt. Off-thread changes,
        /// and changes during a command, go to the manager instead.
        /// </summary>
        private void OnFeatureControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var manager = Manager;
            var propertyUndefined = e != null && e.PropertyName is null;

            if (SynchronizationContext.Current != manager.SynchronizationContext || manager.IsCommandExecuting)
                manager.RefreshRequestedFromBackground(this, propertyUndefined, sender);
            else
                RefreshFeatureController(sender, propertyUndefined);
        }
        /// <summary>
        /// Does nothing unless the controller is registered and the menu is attached. A rebuild
        /// clears the descriptor so a new view is resolved, and re-registers it inside one menu
        /// edit. Otherwise only button states are refreshed.
        /// </summary>
        public void RefreshFeatureController(object controller, bool rebuild)
        {
            var controllerInfo = _featureControllers.FirstOrDefault(x => x.ControllerInstance == controller);
            if (controllerInfo is null)
                return;

            var menuController = MenuController;
            if (!MenuAttached || menuController is null)
                return;

            if (rebuild)
            {
                menuController.BeginEdit();

                UnregisterFeatureController(controllerInfo, menuController, false);
                controllerInfo.Context.Descriptor = null;
                controllerInfo.View = CreateView(controllerInfo.Context, CreateViewSettings(true));
                RegisterFeatureController(controllerInfo, menuController);
                
                menuController.EndEdit();
            }
            else
                RefreshMenuManager(controllerInfo.View);
        }

        #endregion
        #region ViewInstance

        /// <summary>
        /// Writes the content into the model's instance member. IsViewInstanceSet records that, so
        /// RemoveViewInstance clears only what this method set.
        /// </summary>
        private void SetViewInstance()
        {
            var content = Content;
            // ReSharper disable once ConstantConditionalAccessQualifier
            if (content is not null && View.Logic.InstanceMember?.Setter is { } setter)
            {
                IsViewInstanceSet = true;
                // ReSharper disable once EmptyGeneralCatchClause
                try
                { setter(ContextData, content); }
                catch { }
            }
        }
        private void RemoveViewInstance()
        {
            // ReSharper disable once ConstantConditionalAccessQualifier
            if (IsViewInstanceSet && View.Logic.InstanceMember?.Setter is { } setter)
            {
                IsViewInstanceSet = false;
                // ReSharper disable once EmptyGeneralCatchClause
                try
                { setter(ContextData, null); }
                catch { }
            }
        }

        #endregion

        #region Model Data

        public void RefreshRequestedFromBackground() => Manager.RefreshRequestedFromBackground(this);
        public void RequestRefresh() => RequestRefresh(false);
        /// <summary>
        /// A rebuild is honoured for sections not hosted in a window container, or for models that
        /// provide a custom view. Otherwise it falls back to synchronization. While a binding is
        /// being pushed or the view is initializing, the rebuild is posted instead of run.
        /// </summary>
        public void RequestRefresh(bool rebuildRequested)
        {
            if (IsDisposed || !HasView || IsDataBindingSynchronizeSuppressed)
                return;

            if (rebuildRequested && (!(Container is IWindowContainer) || ContextData is IUICustomModelViewProvider) && View != null)
            {
                // Rebuild (ex. user clicks option buttons):
                if (_currentPushingBinding is null && !IsViewInitializing)
                    Rebuild();
                else
                    Manager.Post(Rebuild);
            }
            else
                Synchronize();
        }
        /// <summary>
        /// Clearing the descriptor makes RecreateView resolve a new one. The task is not awaited.
        /// </summary>
        private void Rebuild()
        {
            if (IsDisposed)
                return;

            ViewContext.Descriptor = null;
            _ = RecreateView();
        }
        /// <summary>
        /// While a command executes without synchronization, a refresh is queued unless this
        /// section is the command's section or one of its ancestors. A non-root section whose
        /// read-only member no longer matches its view mode, or whose model no longer fits the
        /// view's model type, is rebuilt. Otherwise the section synchronizes once per pass.
        /// </summary>
        private void Synchronize(UIViewDataBinding except = null)
        {
            var manager = Manager;

            // Prevent recursive synchronize call (when using JavaScriptSerializer property alias is Set on Grid on Load):
            if (manager.IsCommandExecutingWithoutSynch)
            {
                if (!IsIncluded(manager.CurrentCommandExecutingContext?.Section))
                    manager.RefreshRequested(this);
            }
            else
            {
                // If dynamic root, recreate if descriptor was changed:
                if (!IsRoot && (View?.Logic.ReadOnlyMember?.Getter(ContextData) is bool b && b != View.ReadOnlyMode || View != null && !View.ContextDescriptor.Model.ModelType.IsInstanceOfType(ContextData)))
                {
                    // Do not add to manager.RefreshedSectionsInternal, like SynchronizeCore does:
                    manager.RefreshedSectionsInternal.Remove(this);
                    ViewContext.Descriptor = null;
                    _ = RecreateView();
                    return;
                }

                // RefreshedSectionsInternal holds every section already synchronized in the
                // current pass. A root pass adds the root and then the children. If a child's push
                // leads to Root.Synchronize, the root is already in the set and returns at once.
                // Only the outermost call clears the set.
                var outer = manager.RefreshedSectionsInternal.Count == 0;
                if (!manager.RefreshedSectionsInternal.Add(this))
                    return;
                try
                {
                    SynchronizeCore(except);
                }
                finally
                {
                    if (outer)
                        manager.RefreshedSectionsInternal.Clear();
                }
            }
        }
        /// <summary>
        /// Order matters. Variant visibility and read-only state come first, then the layout
        /// container, data, menus, validation colours and finally focus. Suppression is on
        /// throughout, so control change events are queued as dependencies instead of being pulled
        /// back at once.
        /// </summary>
        private void SynchronizeCore(UIViewDataBinding except = null)
        {
            var viewSuppressed = IsDataBindingSynchronizeSuppressed;
            IsDataBindingSynchronizeSuppressed = true;

            var menuController = MenuController;
            menuController?.BeginEdit();
            try
            {
                RefreshVariantVisible();
                RefreshLayoutStateContainer();

                MoveDataToControls(except);
                RefreshMenuManager(menuController);
                RefreshViewState();

                // The value of the member displayed in the view title:
                CheckActiveMember();
            }
            finally
            {
                IsDataBindingSynchronizeSuppressed = viewSuppressed;
                menuController?.EndEdit();
            }
        }
        /// <summary>
        /// For each root control that has bindings, or layout to restore, and is visible, applies
        /// the stored layout and pushes every binding inside one batch update. Controls that
        /// reported changes are pulled back. Child sections synchronize only when this section is
        /// neither initializing nor preparing.
        /// </summary>
        private void MoveDataToControls(UIViewDataBinding except)
        {
            // First refresh layout state (first collection item may not be loaded - sorted from outside)

            var stateContainer = LayoutStateContainer;

            // Focus is captured once, before any push, so it can be restored after the focused
            // control's value is replaced.
            var focusState = Manager.ControlManager.GetFocusState(View.Content);
            var updateStarted = false;
            IControlWithBatchUpdate batchUpdate = null;

            for (var c = 0; c < View.Controls.Count; c++)
            {
                var rootControlInfo = View.Controls[c];
                var rootControl = rootControlInfo.Control;
                var rootControlLayout = GetControlInfo(rootControl);

                void FinishUpdate()
                {
                    if (batchUpdate != null)
                    {
                        // ReSharper disable once EmptyGeneralCatchClause
                        try
                        { batchUpdate.EndUpdate(); }
                        catch { }
                    }
                    updateStarted = false;
                    batchUpdate = null;
                }
                // The batch update starts lazily, on the first real change or layout load, and
                // only for controls with more than one binding or with a layout update. A failed
                // BeginUpdate leaves no batch to end.
                void BeginUpdate(bool isLayoutUpdate)
                {
                    if (updateStarted)
                        return;

                    updateStarted = true;
                    if (rootControlInfo.Bindings.Count > 1 || isLayoutUpdate)
                    {
                        batchUpdate = rootControl as IControlWithBatchUpdate ?? rootControlLayout.Control as IControlWithBatchUpdate;
                        if (batchUpdate != null)
                        {
                            // ReSharper disable once EmptyGeneralCatchClause
                            try
                            { batchUpdate.BeginUpdate(); }
                            catch
                            {
                                batchUpdate = null;
                            }
                        }
                    }
                }

                // Skip if nothing bind and don't need layout refresh
                if (rootControlInfo.Bindings.Count == 0 && (stateContainer is null || rootControlInfo.LayoutInfo is null))
                    continue;

                // Skip non visual controls
                if (rootControl is DynamicViewSection rootSection)
                {
                    if (rootSection.CalculateVisibilityState() < ControlVisibilityState.Visible)
                        continue;
                }
                else
                {
                    // A partial placeholder is judged by its section's visibility, not by the
                    // placeholder's own layout.
                    if (rootControlInfo.SectionCache is { } cache)
                    {
                        if (cache.CalculateVisibilityState() < ControlVisibilityState.Visible)
                            continue;
                    }
                    else if (rootControlLayout != null)
                    {
                        if (!rootControlLayout.IsVisible)
                            continue;
                    }
                }

                #region Layout

                if (stateContainer is not null && rootControlInfo.LayoutInfo is { } layoutInfo)
                {
                    var stateKey = GetControlLayoutStateKey(rootControlInfo);
                    if (!String.IsNullOrEmpty(stateKey))
                    {
                        if (layoutInfo.LoadedLayoutStateKeyCache != stateKey && layoutInfo.LoadedLayoutStateKeyCache != null)
                        {
                            // Save layout
                            // ReSharper disable once EmptyGeneralCatchClause
                            try
                            {
                                // May change state key during gathering data from grid (displaying columns), so we have to save layout to previors key
                                var layout = ControlLayoutStateManager.CaptureLayout(rootControl);
                                layoutInfo.LoadedLayoutCache = layout;
                                layoutInfo.LoadedStateContainerCache[layoutInfo.LoadedLayoutStateKeyCache] = layout;
                            }
                            catch { }

                            layoutInfo.ClearContainerCache(false);
                        }

                        // ReSharper disable once EmptyGeneralCatchClause
                        try
                        {
                            // The indexer may throw for a missing key. The catch then leaves the
                            // control's layout unchanged.
                            var layoutState = stateContainer[stateKey];

                            // Valid layout info
                            layoutInfo.LoadedStateContainerCache = stateContainer;
                            layoutInfo.LoadedLayoutStateKeyCache = stateKey;

                            // Apply if different then used
                            if (layoutInfo.LoadedLayoutCache != layoutState)
                            {
                                BeginUpdate(true);
                                ApplyControlLayout(rootControlInfo, rootControl, layoutState);
                                layoutInfo.LoadedLayoutCache = layoutState;
                            }
                        }
                        catch { }
                    }
                }
                #endregion

                for (var b = 0; b < rootControlInfo.Bindings.Count; b++)
                {
                    var binding = rootControlInfo.Bindings[b];
                    if (binding == except)
                        continue;

                    _currentPushingBinding = binding;
                    try
                    {
                        var targetControl = binding.Control;

                        void OnBeforeUpdate() => BeginUpdate(false);
                        if (BindingPushData(rootControlInfo, binding, OnBeforeUpdate))
                        {
                            if (focusState?.Control == targetControl)
                                Manager.ControlManager.RestoreFocusState(View.Content, focusState);
                        }
                        else
                        {
                            // Items in ComboBox does not support property change notification, this hack applies initial values to combobox on grid localization refresh
                            if (targetControl is IControlWithRefreshItems crecI && binding.TargetMember.Name.EndsWith("Source", StringComparison.Ordinal))
                            {
                                if (except is null || except.Control != targetControl)
                                    crecI.RefreshItems();
                            }
                        }
                    }
                    // ReSharper disable once EmptyGeneralCatchClause
                    catch (Exception)
                    { }

                    // Auto pull values
                    if (_currentPushingBindingDependencies.Count > 0 && _currentPushingBindingDependencies.Contains(binding))
                    {
                        var oldValue = IsModelPropertyChangedSuppressed;
                        IsModelPropertyChangedSuppressed = true;

                        try
                        {
                            BindingPullData(binding);
                            _currentPushingBindingDependencies.Remove(binding);
                        }
                        // ReSharper disable once EmptyGeneralCatchClause
                        catch (Exception)
                        { }
                        finally
                        {
                            IsModelPropertyChangedSuppressed = oldValue;
                        }
                    }

                    _currentPushingBinding = null;
                }

                // End update
                FinishUpdate();

                // Process dependent
                while (_currentPushingBindingDependencies.Count > 0)
                {
                    var oldValue = IsModelPropertyChangedSuppressed;
                    IsModelPropertyChangedSuppressed = true;
                    try
                    {
                        var binding = _currentPushingBindingDependencies[0];
                        _currentPushingBindingDependencies.RemoveAt(0);
                        BindingPullData(binding);
                    }
                    // ReSharper disable once EmptyGeneralCatchClause
                    catch (Exception)
                    { }
                    finally
                    {
                        IsModelPropertyChangedSuppressed = oldValue;
                    }
                }
            }

            if (!IsViewInitializing && !IsDataPreparing)
            {
                foreach (var section in Sections)
                    // InitializingView ensures that the initialization is not interrupted and that the bindings are not never lost.
                    // IsOutOfWindow handler ensures that the expired views no longer attempt to change the controls in the window.
                    // However, if any view triggers an async method, the set of open views may have changed.
                    if (section.View != null && !section.IsViewInitializing && !section.IsDataPreparing && section.ContextData != null && section.CalculateVisibilityState() >= ControlVisibilityState.Visible)
                        section.Synchronize(except);
            }
        }
        /// <summary>
        /// Pulls the changed binding, then every binding on its SynchWith ring until the ring
        /// returns to the start. The root is then synchronized without that binding, so the control
        /// being edited is not overwritten. This is skipped when a pull caused the view to be
        /// replaced.
        /// </summary>
        private void MoveDataFromControl(UIViewDataBinding changedControl)
        {
            var viewSuppressed = IsDataBindingSynchronizeSuppressed;
            IsDataBindingSynchronizeSuppressed = true;

            try
            {
                var viewOld = View;
                try
                {
                    if (!changedControl.OneWayBinding)
                    {
                        BindingPullData(changedControl);

                        // Pull data only for bindings with ContinuousUpdate = false:
                        for (var b = changedControl.SynchWith; b != null && b != changedControl; b = b.SynchWith)
                            BindingPullData(b);
                    }
                }
                // ReSharper disable once EmptyGeneralCatchClause
                catch (Exception)
                { }

                // Synchronize other view only when still current view (rebuild was not request):
                if (viewOld == View)
                    Manager.Root.Synchronize(changedControl);
            }
            finally
            {
                IsDataBindingSynchronizeSuppressed = viewSuppressed;
            }
        }

        /// <summary>
        /// Reads both sides, lets a subclass supply a proxy or else formats the value, and converts
        /// it to the target type. A null for a value-type target becomes that type's default, so
        /// null becomes 0 for an int. Grid data-source bindings delegate to the adapter together
        /// with any pending layout. Other bindings skip the setter and return false when the value
        /// is unchanged.
        /// </summary>
        private bool BindingPushData(UIViewControl controlInfo, UIViewDataBinding binding, Action onBeforeUpdate = null)
        {
            var model = ViewContext.Model;
            var control = binding.Control;

            var sourceValue = binding.SourceMember.Getter(model);
            var targetOldValue = binding.TargetMember.Getter(control);

            var targetType = binding.TargetMember.Type;
            sourceValue = BindingGetOrCreateProxy(binding, sourceValue, targetOldValue) ?? BindingFormat(binding, model, sourceValue);
            sourceValue = DataHelper.TryChangeTypeDefault(sourceValue, targetType, null);
            if (sourceValue is null && targetType.IsValueType)
                // If source value is not valid, like null, but for example decimal - create object to prevent exception on set property:
                sourceValue = Activator.CreateInstance(targetType);

            if (binding.UseDataSourceAdapter)
            {
                ListLayoutModel layout;
                if (controlInfo.Control is IControlWithOldLayoutStateConverter c && controlInfo.PendingLayout != null)
                    layout = c.ConvertToNewLayoutState(controlInfo.PendingLayout) as ListLayoutModel;
                else
                    layout = controlInfo.PendingLayout as ListLayoutModel;
                // PendingLayout is cleared only once there is a value to apply it to, so a layout
                // loaded before the data arrives is not lost.
                var layoutChanged = controlInfo.PendingLayout != null;

                // Invoke if something to refresh (something is binded to model), sometimes value is not changed but some property for select member is (from code)
                if (sourceValue != null)
                    controlInfo.PendingLayout = null;

                return Manager.Platform.DataSourceManager.RefreshDataSourceAdapter(model, (IGridControl)control, sourceValue, layout, layoutChanged, this, binding.SourceMember, onBeforeUpdate);
            }

            if (Equals(targetOldValue, sourceValue))
                return false;

            // The batch update starts only when a setter will actually run.
            onBeforeUpdate?.Invoke();
            binding.TargetMember.Setter(control, sourceValue);

            return true;
        }
        /// <summary>
        /// Mirror of BindingPushData from control to model. One-way bindings are refused, and a
        /// missing setter leaves the model unchanged while the call still reports a change.
        /// </summary>
        private bool BindingPullData(UIViewDataBinding binding)
        {
            if (binding.OneWayBinding)
            {
                Debug.WriteLine(String.Format("Error - try to pull value form control for one way binding ({0}).", binding));
                return false;
            }

            var model = ViewContext.Model;
            var control = binding.Control;

            var sourceOldValue = binding.SourceMember.Getter(model);
            var targetValue = binding.TargetMember.Getter(control);

            var sourceType = binding.SourceMember.Type;
            targetValue = BindingGetReal(binding, targetValue, sourceOldValue) ?? BindingParse(binding, targetValue);
            targetValue = DataHelper.TryChangeTypeDefault(targetValue, sourceType, null);
            if (targetValue is null && sourceType.IsValueType)
                // If target value is not valid, like null, but for example decimal - create object to prevent exception on set property:
                targetValue = Activator.CreateInstance(sourceType);

            if (Equals(sourceOldValue, targetValue))
                return false;

            binding.SourceMember.Setter?.Invoke(model, targetValue);
            return true;
        }

        /// <summary>
        /// A custom formatter applies only to string targets, and it is skipped when it returns
        /// null. Null sources become "" for strings and SourceNullValue otherwise.
        /// </summary>
        private static object BindingFormat(UIViewDataBinding binding, object component, object value)
        {
            var targetType = binding.TargetMember.Type;

            // Check for custom formatter
            if (binding.CustomFormatter != null && targetType == typeof(String))
            {
                var formattedValue = binding.CustomFormatter(component, value);
                if (formattedValue != null)
                    return formattedValue;
            }

            if (DataHelper.IsNull(value))
                value = targetType == typeof(string) ? String.Empty : binding.SourceNullValue;
            else if (!DataHelper.TryChangeType(value, targetType, out value))
                Debug.WriteLine("Error - DynamicViewSection.BindingFormat: Can not convert " + binding.SourceMember.Type.Name + " to " + binding.TargetMember.Type.Name + " (member: " + binding.SourceMember.Name + ")");

            return value;
        }
        /// <summary>
        /// Adapts list values to the model's type. An IList for an IList&lt;T&gt; member becomes a
        /// List&lt;T&gt; copy. An IList for a concrete IList type with a public parameterless
        /// constructor becomes an instance of that type. A one-element array for a non-list member
        /// is unwrapped, so the array {5} for an int member gives 5. Null results become
        /// TargetNullValue.
        /// </summary>
        private static object BindingParse(UIViewDataBinding binding, object value)
        {
            var sourceType = binding.SourceMember.Type;

            if (value is IList list && typeof(IEnumerable).IsAssignableFrom(sourceType) && !sourceType.IsInstanceOfType(value))
            {
                if (sourceType.IsGenericType && sourceType.GetGenericTypeDefinition() == typeof(IList<>))
                {
                    var dest = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(sourceType.GenericTypeArguments[0]), list.Count);
                    for (var i = 0; i < list.Count; i++)
                        dest.Add(list[i]);
                    return dest;
                }
                if (!sourceType.IsAbstract && typeof(IList).IsAssignableFrom(sourceType) && sourceType.GetConstructor(Type.EmptyTypes)?.IsPublic == true)
                {
                    var dest = (IList)Activator.CreateInstance(sourceType);
                    for (var i = 0; i < list.Count; i++)
                        dest.Add(list[i]);
                    return dest;
                }
            }

            var sourceType2 = binding.SourceMember.Type;
            if (!TypeUtils.ContainsGenericDefinition(sourceType2, typeof(IList<>)) && !sourceType2.IsAssignableFrom(typeof(IList)) && value is Array array && array.Length == 1)
                value = array.GetValue(0);

            // Change type if datasource in views model not initialize when creating view:
            if (value != null && !DataHelper.TryChangeType(value, binding.SourceMember.Type, out value))
            {
                Debug.WriteLine("Error - DynamicViewSection.BindingParse: Can not convert " + binding.TargetMember.Type.Name + " to " + binding.SourceMember.Type.Name + " (member: " + binding.SourceMember.Name + ")");
            }

            if (DataHelper.IsNull(value))
                value = binding.TargetNullValue;

            return value;
        }

        /// <summary>
        /// Always returns null for regular section. For dynamic section can return sub section container.
        /// </summary>
        protected virtual object BindingGetOrCreateProxy(UIViewDataBinding binding, object sourceValue, object targetOldValue) => null;
        /// <summary>
        /// Always returns null for regular section. For dynamic section can return real container instead of proxy.
        /// </summary>
        protected virtual object BindingGetReal(UIViewDataBinding binding, object sourceValue, object targetValue) => null;

        /// <summary>
        /// Called by a notifying model member. Only that binding is pushed, and a full refresh
        /// follows only when the control value actually changed.
        /// </summary>
        private void OnModelMemberValueChanged(UIViewControl viewControl, UIViewDataBinding binding)
        {
            if (IsModelPropertyChangedSuppressed)
                return;

            var control = binding.Control;
            var focusState = Manager.ControlManager.GetFocusState(View.Content);
            if (BindingPushData(viewControl, binding))
            {
                if (focusState?.Control == control)
                    Manager.ControlManager.RestoreFocusState(View.Content, focusState);

                RequestRefresh();
            }
        }
        /// <summary>
        /// Outside synchronization the edit is pulled at once. During a push it is queued, unless
        /// it is the echo of the binding being pushed or a one-way binding.
        /// </summary>
        private void OnControlPropertyChanged(UIViewControl viewControl, UIViewDataBinding binding)
        {
            AppContext.OnPrepareContext();

            if (!IsDataBindingSynchronizeSuppressed)
                MoveDataFromControl(binding);
            else
            {
                if (binding != _currentPushingBinding)
                    if (!binding.OneWayBinding && !_currentPushingBindingDependencies.Contains(binding))
                        _currentPushingBindingDependencies.Add(binding);
            }
        }

        protected virtual void RefreshVariantVisible()
        {
            RefreshVariantVisibleCore(null);
        }
        /// <summary>
        /// The base read-only value is ReadOnly, forced on when write access is never granted or
        /// the write-access member differs from its expected value. Each variant shows a control
        /// when the variant value, with null counting as false, equals that control's read
        /// condition. It makes a control read-only when the write condition fails or the view is
        /// read-only. Then every editable, non-static control not already made read-only gets the
        /// view value.
        /// </summary>
        protected void RefreshVariantVisibleCore(Action<object> onControlVisibleChanged)
        {
            var view = View;
            var model = ViewContext.Model;
            var readOnly = ReadOnly;

            var readOnlyControls = new Dictionary<UIViewControl, bool>();

            // View write access:
            if (view.Logic.WriteAccess is not null)
            {
                if (view.Logic.WriteAccess.IsNever)
                    readOnly = true;
                else
                {
                    var writeAccessValue = view.Logic.WriteAccess.Member.Getter(model);
                    readOnly |= !Equals(writeAccessValue, view.Logic.WriteAccess.Value);
                }
            }

            // Controls visibility and read only state:
            foreach (var item in view.Variants)
            {
                var visibilityConditionValue = item.VariantMember.Getter(model) ?? DataHelper.False; // Null is invisible
                foreach (var viewControl in item.CanReadControls)
                {
                    var control = viewControl.Control;
                    var layout = GetControlInfo(control);
                    var visible = visibilityConditionValue.Equals(viewControl.CanReadConditionValue);

                    if (layout.IsVisible != visible)
                    {
                        // The callback runs before the visibility change, so the caller sees the
                        // control in its old state.
                        if (onControlVisibleChanged is null)
                            layout.IsVisible = visible;
                        else
                        {
                            onControlVisibleChanged(control);
                            layout.IsVisible = visible;
                        }
                    }

                    viewControl.IsVisibleCache = visible;
                }

                foreach (var viewControl in item.CanWriteControls)
                {
                    var canWrite = visibilityConditionValue.Equals(viewControl.CanWriteConditionValue);
                    var controlReadOnly = !canWrite || readOnly; // Conditional is secondary
                    readOnlyControls[viewControl] = controlReadOnly;
                }
            }

            // Fields readOnly state:
            // ReSharper disable once ForCanBeConvertedToForeach
            // ReSharper disable once LoopCanBeConvertedToQuery
            for (var i = 0; i < view.Controls.Count; i++)
            {
                var viewControl = view.Controls[i];
                if (viewControl.IsReadOnly)
                    continue;

                var control = viewControl.Control;
                if (control is ILabelControl or ITextControl || control is IStaticControl)
                    continue;
                if (viewControl.SectionCache == null && (control is IContainerControl or IContentControl))
                    continue;

                // A variant entry of false is replaced by the view value, and an entry of true is
                // kept. The write only happens when the cached state differs.
                if (!readOnlyControls.TryGetValueDefault(viewControl, false) && viewControl.IsReadOnlyCache != readOnly)
                    readOnlyControls[viewControl] = readOnly;
            }

            // Set readOnly (some control change bindings when readonly changes, so we use temporary collection):
            foreach (var kv in readOnlyControls)
                SetControlReadOnly(kv.Key, kv.Value);
        }
        /// <summary>
        /// A section target receives ReadOnly, which re-runs its own variant refresh. A frame is
        /// unwrapped to its content. Visual controls are skipped. Any other control uses
        /// IControlWithReadOnly, then a public bool ReadOnly property found by reflection, and
        /// finally disabling through its layout.
        /// </summary>
        private void SetControlReadOnly(UIViewControl viewControl, bool isReadOnly)
        {
            var control = viewControl.Control;
            var contorlSection = viewControl.SectionCache ?? control as DynamicViewSection ?? GetRelatedSection(control);
            viewControl.IsReadOnlyCache = isReadOnly;

            if (contorlSection != null) // Control is a DynamicViewSection
                contorlSection.ReadOnly = isReadOnly;
            else
            {
                if (control is IFrameControl frame) // IPlaceholderControl wrapper
                    control = frame.Content;

                if (control is IVisualControl)
                    return;
                if (control is IControlWithReadOnly c)
                    c.ReadOnly = isReadOnly;
                else
                {
                    var layout = GetControlInfo(control);
                    var readOnlyProperty = control.GetType().GetProperty("ReadOnly");

                    if (readOnlyProperty != null && readOnlyProperty.CanRead && readOnlyProperty.CanWrite && readOnlyProperty.PropertyType == typeof(bool))
                        readOnlyProperty.SetValue(control, isReadOnly, null);
                    else if (layout != null)
                        layout.IsEnabled = !isReadOnly;
                }
            }
        }

        /// <summary>
        /// Picks the state container and the key prefix. A child that shares its parent's container
        /// extends the parent prefix with the rest of its path: parent path "Order", parent prefix
        /// "P", child path "Order.Customer" give "P.Customer". A child with a container of its own
        /// uses no prefix. The root's prefix stays null because its path is null.
        /// </summary>
        internal void RefreshLayoutStateContainer()
        {
            var stateContainer = FindStateContainer();
            var reset = stateContainer != LayoutStateContainer;
            if (reset && LayoutStateContainer != null)
            {
                // Clear only resource because StateContainerPrefix can be inherited from Parent
                foreach (var c in View.Controls)
                    c.LayoutInfo?.ClearContainerCache(true);
            }

            // With an unchanged container the previous prefix is kept, and without a container
            // there is no prefix.
            var stateContainerPrefix = stateContainer != null ? LayoutStateContainerPrefix : null;
            if (reset && stateContainer != null)
            {
                stateContainerPrefix = ViewSectionPath;
                if (stateContainerPrefix != null && Parent != null)
                {
                    if (Parent.LayoutStateContainer != stateContainer)
                        stateContainerPrefix = null;
                    else if (Parent.LayoutStateContainerPrefix != null)
                    {
                        var suffix = stateContainerPrefix.Remove(0, Parent.ViewSectionPath.Length).TrimStart('.');
                        stateContainerPrefix = DataHelper.JoinWithoutNullOrEmpty(".", Parent.LayoutStateContainerPrefix, suffix);
                    }
                }
            }

            LayoutStateContainer = stateContainer;
            LayoutStateContainerPrefix = stateContainerPrefix;
        }
        /// <summary>
        /// Captures each control's current layout under the key it was loaded with, optionally for
        /// all descendants. Capture failures are ignored per control.
        /// </summary>
        internal void SaveLayoutState(bool recursive)
        {
            if (View is null)
                return;

            foreach (var c in View.Controls)
            {
                var key = c.LayoutInfo?.LoadedLayoutStateKeyCache?.ToString();
                if (key != null)
                {
                    // ReSharper disable once EmptyGeneralCatchClause
                    try
                    {
                        var state = ControlLayoutStateManager.CaptureLayout(c.Control);
                        c.LayoutInfo.LoadedStateContainerCache[key] = state;
                        c.LayoutInfo.LoadedLayoutCache = state;
                    }
                    catch { }
                }
            }

            if (recursive)
            {
                foreach (var section in Sections)
                    section.SaveLayoutState(true);
            }
        }

        /// <summary>
        /// Grids receive the layout as pending, applied with the next data push, and a null layout
        /// is stored as DBNull.Value. That keeps PendingLayout non-null, so BindingPushData still
        /// reports a layout change.
        /// </summary>
        private void ApplyControlLayout(UIViewControl viewControl, object control, object layoutState)
        {
            switch (control)
            {
                case IGridControl _:
                    viewControl.PendingLayout = layoutState ?? DBNull.Value;
                    break;
                default:
                    ControlLayoutStateManager.ApplyLayout(control, layoutState);
                    break;
            }
        }

        /// <summary>
        /// The model member may hold an IStateContainer, or a dictionary that is wrapped, reusing
        /// the current wrapper for the same dictionary. Without a member, the parent's container is
        /// inherited when the parent propagates it or has no member of its own.
        /// </summary>
        private IStateContainer FindStateContainer()
        {
            if (View.Logic.StateContainerMember != null)
            {
                var model = ViewContext.Model;
                var state = View.Logic.StateContainerMember.Getter(model);

                switch (state)
                {
                    case null:
                        return null;
                    case IStateContainer stateContainer:
                        return stateContainer;
                    case IDictionary<string, object> dict:
                        // Optimize memory usage (ex. needs dictionary of properties in every dynamic section item):
                        if (LayoutStateContainer is DictionaryStateContainer d3 && d3.Dictionary == dict)
                            return d3;

                        return new DictionaryStateContainer(dict);
                    default:
                        Debug.WriteLine("Error - Unsupported state container for member " + View.Logic.StateContainerMember.Name + ", expected IStateContainer or IDictionary<string, object>.");
                        return null;
                }
            }

            if (Parent?.LayoutStateContainer != null && (Parent.View.Logic.PropagateStateContainer || Parent.View.Logic.StateContainerMember is null))
                return Parent.LayoutStateContainer;

            return null;
        }
        /// <summary>
        /// Uses the key from the key property, else the fixed key, else the default suffix with the
        /// prefix forced on. A prefix joins the container prefix and the root property name, or
        /// "$this". Fixed key "grid" with container prefix "P.Customer" and root property "Orders"
        /// gives "P.Customer.Orders/grid". Keys that do not come from a property are cached as
        /// constants.
        /// </summary>
        private string GetControlLayoutStateKey(UIViewControl control)
        {
            var info = control.LayoutInfo;
            if (info is null)
                return null;
            if (info.IsConstKey)
                return info.ConstKeyCache;

            string key = null;
            var prefix = info.UseLayoutStateKeyPrefix;

            if (info.LayoutStateKeyProperty != null)
            {
                // ReSharper disable once EmptyGeneralCatchClause
                try
                { key = info.LayoutStateKeyProperty.Getter(ContextData)?.ToString(); }
                catch { }
            }
            else
                key = info.LayoutStateKey;

            if (String.IsNullOrEmpty(key))
            {
                key = info.DefaultLayoutStateKeySuffix;
                prefix = true;

                if (String.IsNullOrEmpty(key))
                    return null;
            }

            if (prefix)
            {
                var stateContainerPrefix = DataHelper.JoinWithoutNullOrEmpty(".", LayoutStateContainerPrefix, control.RootProperty?.Name ?? "$this");
                key = stateContainerPrefix + "/" + key;
            }

            if (info.LayoutStateKeyProperty is null)
            {
                info.IsConstKey = true;
                info.ConstKeyCache = key;
            }
            return key;
        }

        /// <summary>
        /// Refreshes one feature controller's buttons. Does nothing while the section is disposed,
        /// has no view, is synchronizing or has no menu attached.
        /// </summary>
        internal void RefreshMenu(FeatureControllerInfo controller)
        {
            // ReSharper disable once ConstantConditionalAccessQualifier, ConstantNullCoalescingCondition
            if (IsDisposed || !HasView || IsDataBindingSynchronizeSuppressed || !MenuAttached)
                return;

            var menuController = MenuController;
            try
            {
                menuController?.BeginEdit();
                RefreshMenuManager(controller.View);
            }
            finally
            {
                menuController?.EndEdit();
            }
        }
        /// <summary>
        /// Refreshes only while the menu is attached or the content is at least Visible. Feature
        /// controllers bound to model members are re-read before all feature views are refreshed.
        /// </summary>
        protected virtual void RefreshMenuManager(MenuController menuController)
        {
            if (MenuAttached || ContentState >= ControlVisibilityState.Visible)
            {
                RefreshMenuManager(View); // Always refresh visibility

                RefreshFeatureControllersFormProperties(menuController);
                foreach (var controller in _featureControllers)
                    RefreshMenuManager(controller.View);
            }
        }

        /// <summary>
        /// Compares each member's current value with its slot and re-registers the slot when the
        /// instance changed, without disposing the old instance.
        /// </summary>
        private void RefreshFeatureControllersFormProperties(MenuController menuController)
        {
            if (View.Logic.FeatureControllerMembers.Count == 0 || menuController is null)
                return;

            var model = ContextData;
            if (_featureControllersFromProperties is null || _featureControllersFromProperties.Length != View.Logic.FeatureControllerMembers.Count)
                _featureControllersFromProperties = new FeatureControllerInfo[View.Logic.FeatureControllerMembers.Count];
            for (int i = 0; i < View.Logic.FeatureControllerMembers.Count; i++)
            {
                var property = View.Logic.FeatureControllerMembers[i];
                var value = property.Getter(model);

                ref var instance = ref _featureControllersFromProperties[i];
                if (instance?.ControllerInstance != value)
                {
                    if (instance != null)
                    {
                        UnregisterFeatureController(instance, menuController, false);
                        _featureControllers.Remove(instance);
                    }
                    instance = RegisterFeatureControllerInstance(menuController, value, false);
                }
            }
        }

        /// <summary>
        /// Context menus are batched between BeginEdit and EndEdit. A command flagged for windows
        /// is hidden when that flag differs from whether the section is root. A button whose
        /// refresh throws shows "Error!" and is disabled instead of breaking the pass.
        /// </summary>
        private void RefreshMenuManager(UIView view)
        {
            foreach (var context in view.ContextMenuBindings)
                context.Control.ContextMenuController.BeginEdit();

            // Context menu buttons
            foreach (var commandBinding in view.CommandBindings)
            {
                var button = commandBinding.Control;
                var menuItem = commandBinding.Command;

                try
                {
                    RefreshMenuItem(button, menuItem);
                    var status = menuItem is IUICommandInternal { IsForWindow: { } b } && b != IsRoot
                        ? UICommandStatus.UnavailableHidden
                        : menuItem.Status;

                    button.IsEnabled = status.Available;
                    button.IsVisible = status.Visible;

                    if (button is MenuSourceButton b2)
                    {
                        b2.SupportChecked = (menuItem as IUIMenuItemWithChecked)?.SupportChecked == true;
                        b2.Checked = (menuItem as IUIMenuItemWithChecked)?.Checked == true;
                    }
                }
                catch (Exception ex)
                {
                    button.Caption = "Error!";
                    button.IsEnabled = false;
                    Debug.WriteLine(ex.Message);
                }
            }
            foreach (var commandBinding in view.CommandGroupBindings)
            {
                var button = commandBinding.Control;
                var menuItem = commandBinding.Group;

                try
                { RefreshMenuItem(button, menuItem); }
                catch (Exception ex)
                {
                    button.Caption = "Error!";
                    Debug.WriteLine(ex.Message);
                }
            }

            foreach (var context in view.ContextMenuBindings)
            {
                if (context.MenuSource != context.Control.ContextMenuController.Source)
                    context.Control.ContextMenuController.Source = context.MenuSource;
                context.Control.ContextMenuController.EndEdit();
            }
        }

        /// <summary>
        /// The section is passed as owner only when it has a view.
        /// </summary>
        public Task ShowExceptionAsync(Exception exception)
        {
            return AppContext.ShowExceptionAsync(View != null ? this : null, exception);
        }

        public Task<bool> ExecuteLinkAsync(object link) => Manager.ExecuteLinkAsync(this, link);
        public Task<bool> ExecuteLinkAsync(object link, object callerControl) => Manager.ExecuteLinkAsync(this, link, callerControl);
        /// <summary>
        /// Looks up the key in this view, then in feature controller views, then in active
        /// descendants. A command must be visible and available, and it runs through a post, so
        /// true means handled. For a menu made only of buttons, none clickable returns false and
        /// exactly one is clicked directly. Other menus open as a context menu.
        /// </summary>
        public bool BeginExecuteShortcut(UIKey key)
        {
            // ReSharper disable once ConvertClosureToMethodGroup
            var shortcutSection = this;
            var shortcut = View.Shortcuts.TryGetValueDefault(key) ?? _featureControllers.Select(x => x.View.Shortcuts.TryGetValueDefault(key)).FirstOrDefault(x => x != null);
            if (shortcut is null)
            {
                var sections = Sections.Where(x => x.ContentState == ControlVisibilityState.Active).Recursive(x => x.Sections.Where(y => y.ContentState == ControlVisibilityState.Active));
                foreach (var section in sections)
                {
                    shortcut = section.View?.Shortcuts.TryGetValueDefault(key);
                    if (shortcut != null)
                    {
                        shortcutSection = section;
                        break;
                    }
                }
            }

            if (shortcut is null)
                return false;

            if (shortcut.Command != null)
            {
                // Force update status
                if (shortcut.Command is IUIMenuItemWithRefresh c)
                    c.Refresh();

                if (!shortcut.Command.Status.IsVisibleAndAvailable())
                    return false;

                Manager.Post(() =>
                {
                    var executionContext = new CommandExecutionContext(shortcutSection);
                    Manager.ExecuteMenuItemAsync(executionContext, shortcut.Command);
                });

                return true;
            }

            if (shortcut.Menu != null)
            {
                if (shortcut.Menu.Items.All(x => x is MenuSourceButton))
                {
                    var availableCommands = shortcut.Menu.Items.Where(x => x.GetIsClickable()).ToList();
                    switch (availableCommands.Count)
                    {
                        case 0:
                            return false;
                        case 1:
                            Manager.Post(() => ((MenuSourceButton)availableCommands[0]).OnClick(null));
                            return true;
                    }
                }

                Manager.Post(() => ShowContextMenu(null, shortcut.Menu));
                return true;
            }

            return false;
        }

        protected internal virtual void OnBeforeCommandExecute()
        { }

        // ExecuteCommandAsync invokes methods with IUIMenuItemWithCanExecute.CanExecute
        Task<bool> ISectionController.ExecuteOkAsync() => Manager.ExecuteCommandAsync(new CommandExecutionContext(this), () => Manager.ExecuteOkCoreAsync(this));
        Task<bool> ISectionController.ExecuteCancelAsync() => Manager.ExecuteCommandAsync(new CommandExecutionContext(this), () => Manager.ExecuteCancelCoreAsync(this));
        Task<bool> ISectionController.ExecuteApplyAsync() => Manager.ExecuteCommandAsync(new CommandExecutionContext(this), () => Manager.ExecuteApplyCoreAsync(this));
        Task<bool> ISectionController.ExecuteBackButtonAsync() => Manager.ExecuteCommandAsync(new CommandExecutionContext(this), () => Manager.ExecuteBackButtonCoreAsync(this));
        Task<bool> ICommandExecutor.ExecuteAsync(IUICommandResult result) => Manager.ExecuteCommandResultAsync(new CommandExecutionContext(this), result);

        /// <summary>
        /// Without a control, the menu opens at the container. Failures are shown instead of
        /// escaping the async void method.
        /// </summary>
        protected virtual async void ShowContextMenu(object control, IMenuSourceGroup menu)
        {
            try
            {
                await AppContext.ShowContextMenuAsync(control ?? Container, menu.Items).ConfigureAwait(true);
            }
            catch (Exception e)
            {
                ShowExceptionAsync(e);
            }
        }

        #endregion

        #region Helpers - Data

        /// <summary>
        /// Validates the model and stores the result as ModelState, which SectionDataState then
        /// hands to child sections. The warning is shown without awaiting.
        /// </summary>
        internal IDataState Validate()
        {
            var builder = new DataStateBuilder();
            DataStateValidator.ValidateObject(builder, ContextData);

            var state = ModelState = builder.Create();
            // A refused state's messages show on the page (the Forms platform marks no field with them)
            if (state.Type is DataStateType.Error or DataStateType.Critical)
            {
                var globalError = state.GetDescription(state.Type, 3);
                if (!String.IsNullOrEmpty(globalError))
                {
                    var message = new UIMessage(UIMessageType.Warning, globalError);
                    _ = AppContext.ShowMessageAsync(this, message);
                }
            }

            return state;
        }

        /// <summary>
        /// Swaps the marked-control list and returns early when nothing was marked and the state is
        /// OK. Tooltips are rebuilt so earlier error texts disappear. Controls with a non-OK member
        /// state are marked, and the content or container is coloured with the section state.
        /// Controls marked last time but not now are reset.
        /// </summary>
        private void RefreshViewState()
        {
            var lastControls = _markedControls ?? new List<object>();
            var currentControls = _markedControls = new List<object>();
            var dataState = SectionDataState;

            if (lastControls.Count == 0 && (dataState is null || dataState.Type == DataStateType.OK))
                return;

            // Refresh tool tips
            UnregisterControlsToolTips();
            RegisterControlsToolTips();

            if (dataState != null)
            {
                // Find state for control and set state
                if (dataState.Type != DataStateType.OK)
                {
                    foreach (var viewControl in View.Controls)
                        if (viewControl.RootProperty != null)
                        {
                            var control = viewControl.Control;
                            var controlDescriptor = viewControl.RootProperty;

                            var memberState = !String.IsNullOrEmpty(controlDescriptor.Name) ? DataState.GetMemberState(dataState, controlDescriptor.Name) : null;
                            if (memberState != null)
                            {
                                var toolTipControl = control;
                                if (toolTipControl is IWrappedControl)
                                    toolTipControl = ((IWrappedControl)toolTipControl).Content;

                                if (SetModelState(control, memberState) && _toolTipManager != null)
                                    _toolTipManager.Register(toolTipControl, memberState.Type, DataState.GetDescription(memberState, DataStateType.OK, 5));
                            }
                        }


                    // View
                    var content = Content as IControlWithDataStateColor ?? Container as IControlWithDataStateColor;
                    if (content != null)
                        SetModelState(content, dataState);
                }
            }

            // Check is all error controls changed
            foreach (var control in currentControls)
                lastControls.Remove(control);

            foreach (var control in lastControls)
                if (control is IControlWithDataStateColor o)
                    o.DataStateColor = UIColor.Default;
                else if (control is IControlWithItems ci)
                    ci.ItemStateStyleProvider = null;
                else
                    SetStyleForDataState(control, DataStateType.OK);
        }

        /// <summary>
        /// Colour-aware controls and item controls are marked without a tooltip. Other controls are
        /// marked, and get a tooltip, only when SetStyleForDataState applies a style, which the
        /// base implementation never does.
        /// </summary>
        private bool SetModelState(object control, IDataState modelState)
        {
            if (control is IControlWithDataStateColor c)
            {
                c.DataStateColor = UIColors.DataStateColor(modelState.Type);
                _markedControls.Add(c);
                return false;
            }

            if (control is IControlWithItems controlWithItems)
            {
                controlWithItems.ItemStateStyleProvider = new StateStyleProvider(modelState);
                _markedControls.Add(control);
                return false;
            }

            if (SetStyleForDataState(control, modelState.Type))
            {
                _markedControls.Add(control);
                return true;
            }

            return false;
        }
        protected virtual bool SetStyleForDataState(object control, DataStateType stateType)
        {
            return false;
        }

        /// <summary>
        /// Dropping the cache key makes SectionDataState derive its state again on the next read.
        /// </summary>
        private void ClearModelState()
        {
            ModelState = null;
            _sectionDataStateSource = null;
            _sectionDataState = null;
        }

        public IUIMenuItem GetCommand(string commandName)
        {
            return View?.Logic.Controllers.SelectMany(x => x.Items).FirstOrDefault(x => x.Name == commandName)?.Item;
        }
        public IList<(string Name, IUIMenuItem Item)> GetCommands(ISet<string> commandNames)
        {
            return View?.Logic.Controllers.SelectMany(x => x.Items).Where(x => commandNames.Contains(x.Name)).Select(x => (x.Name, x.Item)).ToList();
        }

        #endregion

        #region Helpers - General

        /// <summary>
        /// True when other is this section or one of its descendants, found by walking other's
        /// parents.
        /// </summary>
        internal bool IsIncluded(DynamicViewSection other)
        {
            for (; other != null; other = other.Parent)
                if (other == this)
                    return true;

            return false;
        }

        private DynamicViewSection GetRelatedSection(object control) => Sections.Count > 0 ? Sections.FirstOrDefault(x => x.View?.Content == control) : null;
        protected object GetControl(object control) => Manager.ControlManager.GetControlInfo(control)?.Control;
        protected object GetParentControl(object control) => GetControlInfo(control)?.Parent;
        protected IControlVisualController GetControlInfo(object control) => Manager.ControlManager.GetControlInfo(control);
        /// <summary>
        /// Returns the lowest state on the visual chain from the content up to the container, and
        /// throws when there is no content. Detached non-root content counts as Active in a window
        /// container or a control without a visual controller, counts as Hidden in a non-control
        /// container, and is otherwise judged from the container. Content Active, a parent panel
        /// Visible and a container Active give Visible.
        /// </summary>
        protected ControlVisibilityState CalculateVisibilityState()
        {
            if (Content is not { } content)
                throw new InvalidOperationException();

            var container = Container;

            var control = GetControlInfo(content);
            if (!IsRoot && control.Parent is null)
            {
                if (container is WindowContainer or IControl { VisualController: null })
                    return ControlVisibilityState.Active;

                if (container is not IControl c)
                    return ControlVisibilityState.Hidden;

                control = c.VisualController;
            }

            var state = ControlVisibilityState.Active;
            while (true)
            {
                var x = control.State;
                if (x < state)
                    state = x;
                // The default value is the lowest state, so nothing above it can lower the result
                // and the walk stops early.
                if (state == default(ControlVisibilityState) || control.Control == container)
                    break;

                control = control.GetParentLayout();
                if (control is null)
                {
                    control = (container as IControl)?.VisualController;
                    if (control != null)
                    {
                        x = control.State;
                        if (x < state)
                            state = x;
                    }

                    break;
                }
            }

            return state;
        }

        private object CreateControllerInstance(Type controllerType, object contextData) => UIModelDescriptorResolver.CreateControllerInstance(controllerType, contextData);
        /// <summary>
        /// Returns the nearest context data, from this section upward, that is an instance of the
        /// type.
        /// </summary>
        private object FindContextData(Type type)
        {
            for (DynamicViewSection section = this; section != null; section = section.Parent)
            {
                var data = section.ContextData;
                if (data != null && type.IsInstanceOfType(data))
                    return data;
            }
            return null;
        }

        #endregion

        #region State Flags

        [MethodImpl(MethodImplOptions.AggressiveInlining)] private bool GetState(StateFlag flag) => (_flag & flag) == flag;
        /// <summary>
        /// Sets or clears one bit, leaving the others unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] private void SetState(StateFlag flag, bool value) => _flag = value ? (_flag | flag) : (_flag & ~flag);
        [Flags]
        private enum StateFlag : int
        {
            MenuAttached = 1 << 0,
            IsViewInitializing = 1 << 1,
            IsReadOnly = 1 << 2,
            IsMenuRefreshPending = 1 << 3,
            IsDynamicSection = 1 << 4,
            IsClosing = 1 << 5,
            IsViewInstanceSet = 1 << 6,
            IsViewAttached = 1 << 7,
            IsRecreatedView = 1 << 8,
            AutoRefreshAttached = 1 << 9,

            IsDataPreparing = 1 << 10,
            IsDataPreparingFinishing = 1 << 11,
            IsDataPreparingCancelled = 1 << 12,
            IsDataPreparingFailed = 1 << 13,

            IsDataBindingSynchronizeSuppressed = 1 << 14,
            IsModelPropertyChangedSuppressed = 1 << 15
        }

        #endregion

        #region Static

        /// <summary>
        /// Refreshes the item's status first, then copies its colour, icon and caption to the menu
        /// element.
        /// </summary>
        internal static void RefreshMenuItem(IMenuElement control, IUIMenuItem menuItem)
        {
            if (menuItem is IUIMenuItemWithRefresh r)
                r.Refresh();

            control.Color = menuItem.Color;
            control.Icon = menuItem.Icon;
            control.Caption = menuItem.Caption;
        }

        #endregion

        #region ToString

        public override string ToString()
        {
            return $"Section: {(IsRoot ? "Root" : ViewSectionPath)} ({ContextData})";
        }

        #endregion

        #region Internal Types

        /// <summary>
        /// View is settable because RefreshFeatureController replaces it on a rebuild.
        /// </summary>
        internal class FeatureControllerInfo
        {
            public object ControllerInstance { get; }
            public bool OwnControllerInstance { get; }
            public UIView View { get; set; }
            public UIModelContext Context { get; }

            public FeatureControllerInfo(object controllerInstance, bool ownControllerInstance, UIView view, UIModelContext context)
            {
                ControllerInstance = controllerInstance;
                OwnControllerInstance = ownControllerInstance;
                View = view;
                Context = context;
            }
        }
        private class RecreateViewData
        {
        }
        /// <summary>
        /// Colours list items by the state of their child items. An item can appear only once among
        /// the children, because ToDictionary rejects duplicate keys.
        /// </summary>
        private class StateStyleProvider : IItemStateStyleProvider
        {
            private readonly Dictionary<object, IDataItemState> _dataItemStates;

            public StateStyleProvider(IDataState state)
            {
                _dataItemStates = state.Children.OfType<IDataItemState>().ToDictionary(x => x.Item);
            }

            public UIColor GetDataStateColor(object item)
            {
                if (_dataItemStates.TryGetValue(item, out var state))
                    return UIColors.DataStateColor(state.Type);

                return UIColor.Default;
            }
        }
        /// <summary>
        /// Adapts any (object, TEventArgs) event to ExecuteControlEvent. ExecuteAction is closed
        /// over the event's argument type, so one method serves every such event. A UIEventArgs
        /// receives the task so the raiser can await the result, and exceptions are swallowed.
        /// </summary>
        private class ActionDelegateWrapper
        {
            private readonly DynamicViewSection _owner;
            private readonly UIViewControlEventBinding _binding;

            private ActionDelegateWrapper(DynamicViewSection owner, UIViewControlEventBinding binding)
            {
                _owner = owner;
                _binding = binding;
            }

            public async void ExecuteAction<T>(object sender, T e) where T : EventArgs
            {
                try
                {
                    var task = _owner.ExecuteControlEvent(_binding, sender, e);
                    if (e is UIEventArgs uie)
                        uie.SetResult(() => task);

                    await task.ConfigureAwait(false);
                }
                // ReSharper disable once EmptyGeneralCatchClause
                catch
                { }
            }

            /// <summary>
            /// Returns null when the handler signature does not match, which RegisterControlsEvents
            /// logs.
            /// </summary>
            public static Delegate CreateControlEventDelegate(DynamicViewSection owner, UIViewControlEventBinding binding)
            {
                var eventType = binding.ControlEvent.EventHandlerType;
                var invoke = eventType.GetTypeInfo().GetDeclaredMethod("Invoke");
                var parameters = invoke.GetParameters();

                // On Windows.Management: Action<object, RoutedEventArgs>
                // On .NetFramework: Type<object, EventArgs>
                if (parameters.Length == 2 && parameters[0].ParameterType == typeof(object) && typeof(EventArgs).IsAssignableFrom(parameters[1].ParameterType))
                {
                    var handler = new ActionDelegateWrapper(owner, binding);
                    var method = handler.GetType().GetTypeInfo().GetDeclaredMethod("ExecuteAction");
                    method = method.MakeGenericMethod(parameters[1].ParameterType);
                    return method.CreateDelegate(eventType, handler);
                }

                return null;
            }
        }

        #endregion
    }
}
