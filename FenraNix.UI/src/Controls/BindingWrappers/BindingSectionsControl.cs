/*
 * Keeps a stack layout control in step with a bound collection, giving each readable item its own
 * top-docked container registered as a section with the section controller. The controller creates
 * the item's view on demand through GetView. RecreateView reconciles rather than rebuilds:
 * containers are kept in _itemToContainerMap by item and reused while the item stays, replaced
 * when its has-display flag flips, created for new items and removed with their section for items
 * that are gone. They are then reordered to match the source. Collection-changed events, a new
 * ItemsSource and RefreshItems all run it, while the member-name properties take effect only on
 * the next run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using FenraNix.UI.Components.Styles;
using FenraNix.UI.Controls.Layouts;
using FenraNix.UI.Controls.Panels;
using FenraNix.UI.Runtime;
using FenraNix.Utils;

namespace FenraNix.UI.Controls.BindingWrappers
{
    internal class BindingSectionsControl : IVisualControl, IControlWithDynamicSections, IControlWithSectionController, IControlWithItems, IControlWithCleanupBindings, IControlWithRefreshItems
    {
        /// <summary>
        /// Per item: its container, the section handle returned by RegisterSection, and whether the
        /// container is a group panel. Keys use the items' own equality.
        /// </summary>
        private readonly Dictionary<object, (IContentControl Container, object Section, bool Group)> _itemToContainerMap = new Dictionary<object, (IContentControl Container, object Section, bool Group)>();

        private IEnumerable _itemsSource;

        private MemberDelegateCache _viewIdMember;
        private MemberDelegateCache _viewMember;
        private MemberDelegateCache _displayMember;
        private MemberDelegateCache _canReadMember;
        private MemberDelegateCache _hasDisplayMember;

        public IControlVisualController VisualController => Manager.VisualController;
        private IStackLayoutControl Manager { get; }

        public string SectionRootId { get; set; }
        public ISectionController SectionController { get; set; }

        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                if (!ReferenceEquals(_itemsSource, value))
                {
                    if (_itemsSource != null)
                        UnsubscribeItemsChanges();

                    _itemsSource = value;
                    if (_itemsSource != null)
                        SubscribeItemsChanges();

                    RecreateView();
                }
            }
        }

        public string ViewIdMember
        {
            get => _viewIdMember.MemberName;
            set => _viewIdMember = new MemberDelegateCache(value);
        }
        public string ViewMember
        {
            get => _viewMember.MemberName;
            set => _viewMember = new MemberDelegateCache(value);
        }
        public string DisplayMember
        {
            get => _displayMember.MemberName;
            set => _displayMember = new MemberDelegateCache(value);
        }
        public string CanReadMember
        {
            get => _canReadMember.MemberName;
            set => _canReadMember = new MemberDelegateCache(value);
        }
        public string HasDisplayMember
        {
            get => _hasDisplayMember.MemberName;
            set => _hasDisplayMember = new MemberDelegateCache(value);
        }

        public IItemStateStyleProvider ItemStateStyleProvider { get; set; }

        public BindingSectionsControl(IStackLayoutControl manager)
        {
            Manager = manager ?? throw new ArgumentNullException(nameof(manager));
        }

        private void SubscribeItemsChanges()
        {
            if (_itemsSource is INotifyCollectionChanged observable)
                observable.CollectionChanged += OnItemsChanged;
        }
        private void UnsubscribeItemsChanges()
        {
            if (_itemsSource is INotifyCollectionChanged observable)
                observable.CollectionChanged -= OnItemsChanged;
        }
        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => RecreateView();

        /// <summary>
        /// Refreshing runs the full reconciliation, so readability, display flags and captions are
        /// all read again.
        /// </summary>
        public void RefreshItems() => RecreateView();

        private void RecreateView()
        {
            var updateBegan = false;

            // Starts the batch update and layout suspension at most once, on the first actual
            // change; a pass with nothing to do touches neither.
            void BeginUpdate()
            {
                if (!updateBegan)
                {
                    (Manager as IControlWithBatchUpdate)?.BeginUpdate();
                    (Manager as IControlWithLayoutSuspend)?.SuspendLayout();
                    updateBegan = true;
                }
            }

            try
            {
                IList<object> items;
                switch (ItemsSource)
                {
                    case null:
                        items = Array.Empty<object>();
                        break;
                    case IList list:
                        // Items whose can-read member yields false are left out and so get no
                        // container.
                        items = list.Cast<object>().Where(GetViewCanRead).ToList();
                        break;
                    default:
                        items = ItemsSource.Cast<object>().Where(GetViewCanRead).ToList();
                        break;
                }

                for (var i = 0; i < items.Count; i++)
                {
                    var item = items[i];
                    var hasDisplay = HasViewDisplay(item);

                    var exists = _itemToContainerMap.TryGetValue(item, out var existingModel);
                    if (exists)
                    {
                        // A flipped has-display flag needs the other container type, so the old
                        // container is removed and its section unregistered, and the item is
                        // treated as new.
                        if (hasDisplay != existingModel.Group)
                        {
                            _itemToContainerMap.Remove(item);
                            Manager.Children.Remove(existingModel.Container);
                            SectionController.UnregisterSection(existingModel.Section);
                            exists = false;
                        }
                    }

                    if (!exists)
                    {
                        BeginUpdate();

                        var viewId = GeViewId(item);
                        var factory = Manager.VisualController.Platform.ControlFactory;
                        // Items with a display get a group panel that carries a caption; the rest
                        // get a plain content control.
                        var contenInt = hasDisplay
                            ? factory.CreateGroupPanelControl()
                            : factory.CreateContentControl();

                        if (contenInt.VisualController is IControlLayoutController controlLayoutController)
                        {
                            controlLayoutController.Alignment = ControlLayoutAlignment.DockTop;
                            controlLayoutController.Height = double.NaN;
                        }

                        // The view is not built here; the section controller gets a callback that
                        // calls GetView for this item.
                        var section = SectionController.RegisterSection(SectionRootId, contenInt, viewId, () => GetView(item));
                        _itemToContainerMap[item] = existingModel = (contenInt, section, hasDisplay);

                        // The platform's insert is tried first, with the children collection as
                        // fallback; the index may still be off here, and the last loop corrects
                        // the order.
                        if (!Manager.VisualController.Platform.ControlManager.TryInsert(Manager, contenInt, i))
                            Manager.Children.Insert(i, contenInt);
                    }

                    // Captions are set on every pass, reused panels included, so a refresh picks
                    // up changed display values.
                    if (existingModel.Container is IGroupPanelControl panel)
                        panel.Caption = GetViewDisplay(item).EllipsisTo(70);
                }

                // After the first loop every listed item has an entry, so a larger map means stale
                // entries. For example, entries A, B, C with items [C, A] give 2 < 3, and B is
                // removed along with its section.
                if (items.Count < _itemToContainerMap.Count)
                {
                    BeginUpdate();

                    var remove = _itemToContainerMap.Keys.Where(x => !items.Contains(x)).ToList();
                    foreach (var item in remove)
                    {
                        var model = _itemToContainerMap[item];
                        _itemToContainerMap.Remove(item);
                        Manager.Children.Remove(model.Container);
                        SectionController.UnregisterSection(model.Section);
                    }
                }

                for (var i = 0; i < items.Count; i++)
                {
                    var item = items[i];
                    var content = _itemToContainerMap[item].Container;

                    // Moves a container only if it is not already at its index. For example,
                    // children [A, C] with items [C, A]: at index 0, C moves ahead of A giving [C,
                    // A], and index 1 then matches.
                    if (!ReferenceEquals(Manager.Children[i], content))
                    {
                        BeginUpdate();

                        if (!Manager.VisualController.Platform.ControlManager.TryChangeChildIndex(Manager, content, i))
                        {
                            Manager.Children.Remove(content);
                            Manager.Children.Insert(i, content);
                        }
                    }
                }
            }
            finally
            {
                // Ends the batch and resumes layout only if a change began them.
                if (updateBegan)
                {
                    (Manager as IControlWithBatchUpdate)?.EndUpdate();
                    (Manager as IControlWithLayoutSuspend)?.ResumeLayout(true);
                }
            }
        }

        /// <summary>
        /// With its member unset, the view id is null, the view is the item itself, and the display
        /// text is the item's ToString.
        /// </summary>
        private string GeViewId(object model) => _viewIdMember.IsEmpty ? null : _viewIdMember[model]?.ToString();
        private object GetView(object model) => _viewMember.IsEmpty ? model : _viewMember[model];
        private string GetViewDisplay(object model) => _displayMember.IsEmpty ? model.ToString() : _displayMember[model]?.ToString();
        /// <summary>
        /// Both flags are true when the member is unset or its value is not a bool; only a false
        /// bool hides an item or drops its caption panel.
        /// </summary>
        private bool GetViewCanRead(object model) => _canReadMember.IsEmpty || !(_canReadMember[model] is bool b) || b;
        private bool HasViewDisplay(object model) => _hasDisplayMember.IsEmpty || !(_hasDisplayMember[model] is bool b) || b;

        /// <summary>
        /// Stops listening and forgets the source; existing containers and their registered
        /// sections stay in place.
        /// </summary>
        void IControlWithCleanupBindings.CleanupBindings()
        {
            UnsubscribeItemsChanges();
            _itemsSource = null;
        }
    }
}
