/*
 * Mirrors a bindable collection of items as pages of a tabbed control. It keeps a two-way map
 * between each item and its page, together with the section slot that page was registered under.
 * RecreatePages resyncs the pages whenever the source is replaced, raises a collection change, or
 * RefreshItems is called: it filters items, creates pages for new ones, drops pages for vanished
 * ones, then reorders pages to match the items. Selection flows both ways: setting ActivePage
 * selects the mapped page, and the manager's page change is translated back into the item. Member
 * names decide how each item's view id, view, caption and visibility are read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using FenraNix.UI.Components.Styles;
using FenraNix.UI.Controls.Panels;
using FenraNix.UI.Runtime;
using FenraNix.Utils;

namespace FenraNix.UI.Controls.BindingWrappers;

internal class BindingTabsControl : IVisualControl,
                                    IControlWithDynamicSections,
                                    IControlWithSectionController,
                                    IControlWithItems,
                                    IControlWithCleanupBindings,
                                    IControlWithRefreshItems
{
    /// <summary>
    /// Each item maps to its page and to the slot returned by RegisterSection, which is needed
    /// later to unregister it. Keys use the item's own equality, so equal items share one entry.
    /// </summary>
    private readonly Dictionary<object, (ITabbedPage, object?)>   _itemToPageMap = new();
    /// <summary>
    /// Reverse lookup used to translate the manager's active page back into an item and to find
    /// data for styling.
    /// </summary>
    private readonly Dictionary<ITabbedPage, object>    _pageToItemMap = new();
    private IEnumerable? _pagesSource;
    private object? _activePage;
    private MemberDelegateCache _viewIdMember;
    private MemberDelegateCache _viewMember;
    private MemberDelegateCache _displayMember;
    private MemberDelegateCache _canReadMember;
    private IItemStateStyleProvider? _itemStateStyleProvider;

    public IControlVisualController VisualController => Manager.VisualController;
    private ITabbedControl Manager { get; }
    public string? SectionRootId { get; set; }
    public ISectionController? SectionController { get; set; }
    public event EventHandler? ActivePageChanged;

    public BindingTabsControl(ITabbedControl manager)
    {
        Manager = manager ?? throw new ArgumentNullException(nameof(manager));
        Manager.ActivePageChanged += OnActivePageChanged;
    }

    public IEnumerable? PagesSource
    {
        get => _pagesSource;
        set
        {
            // This is a reference comparison, so reassigning the same collection does not rebuild;
            // RefreshItems does.
            if (_pagesSource == value)
                return;

            // Unsubscribe from the old collection before swapping, so its later changes no longer
            // trigger a resync.
            if (_pagesSource is not null)
                UnsubscribePagesChanges();

            _pagesSource = value;

            if (_pagesSource is not null)
                SubscribePagesChanges();

            // Also runs when the source becomes null, which yields an empty item list and removes
            // every page.
            RecreatePages();
        }
    }
    public object? ActivePage
    {
        get => _activePage;
        set
        {
            // Null and items without a page are ignored, leaving the current selection unchanged.
            if (value is null || _activePage == value)
                return;

            var page = _itemToPageMap.TryGetValueDefault(value).Item1;
            if (page is null)
                return;

            // Stored before Manager.ActivePage is assigned, so if the manager raises its event
            // synchronously, OnActivePageChanged sees an equal value and does not raise
            // ActivePageChanged again.
            _activePage = value;
            Manager.ActivePage = page;
        }
    }
    public object? Tag { get; set; }
    /// <summary>
    /// Changing a member name affects new pages and captions only on the next RecreatePages;
    /// existing pages keep their view and id.
    /// </summary>
    public string? ViewIdMember
    {
        get => _viewIdMember.MemberName;
        set => _viewIdMember = new(value);
    }
    public string? ViewMember
    {
        get => _viewMember.MemberName;
        set => _viewMember = new(value);
    }
    public string? DisplayMember
    {
        get => _displayMember.MemberName;
        set => _displayMember = new(value);
    }
    public string? CanReadMember
    {
        get => _canReadMember.MemberName;
        set => _canReadMember = new(value);
    }
    public IItemStateStyleProvider? ItemStateStyleProvider
    {
        get => _itemStateStyleProvider;
        set
        {
            if (_itemStateStyleProvider == value)
                return;

            _itemStateStyleProvider = value;

            // Restyles existing pages at once; a page with no mapped item, or a null provider,
            // gets UIColor.Default.
            foreach (var page in Manager.Pages)
            {
                if (page is not IControlWithDataStateColor dataStateControl)
                    continue;

                var data = _pageToItemMap.TryGetValueDefault(page);

                dataStateControl.DataStateColor = data is not null && value is not null
                    ? value.GetDataStateColor(data)
                    : UIColor.Default;
            }
        }
    }

    private void SubscribePagesChanges()
    {
        if (_pagesSource is INotifyCollectionChanged cc)
            cc.CollectionChanged += OnPagesChanged;
    }
    private void UnsubscribePagesChanges()
    {
        if (_pagesSource is INotifyCollectionChanged cc)
            cc.CollectionChanged -= OnPagesChanged;
    }

    private void OnActivePageChanged(object? sender, EventArgs e)
    {
        // A manager page missing from the map is treated as no item.
        var activePageData = Manager.ActivePage is not null ? _pageToItemMap.TryGetValueDefault(Manager.ActivePage) : null;

        if (_activePage == activePageData)
            return;

        _activePage = activePageData;
        ActivePageChanged?.Invoke(this, e);
    }
    /// <summary>
    /// Every kind of change triggers a full resync; the event details are not used.
    /// </summary>
    private void OnPagesChanged(object? sender, NotifyCollectionChangedEventArgs e) => RecreatePages();

    public void RefreshItems()
    {
        RecreatePages();
    }

    private void RecreatePages()
    {
        // BeginUpdate is deferred until the first real mutation, so a pass that changes nothing
        // starts no batch. The finally block ends the batch only if one began, even on an
        // exception.
        var updateBegan = false;
        var updateBeginOnDemand = new Action(() =>
        {
            if (!updateBegan)
            {
                (Manager as IControlWithBatchUpdate)?.BeginUpdate();
                updateBegan = true;
            }
        });

        try
        {
            // Get items
            IList<object> items = PagesSource switch
            {
                IList source => source.Cast<object>().Where(GetViewCanRead).ToList(),
                { } source => source.Cast<object>().Where(GetViewCanRead).ToList(),
                _ => Array.Empty<object>()
            };

            // Sync

            // - New items
            for (var i = 0; i < items.Count; i++)
            {
                var item = items[i];

                // A new item's page is inserted at its item index. With pages [A,C] and items
                // [A,B,C], B is inserted at 1, giving [A,B,C]. Stale pages can shift positions,
                // which the order pass corrects.
                if (!_itemToPageMap.TryGetValue(item, out var pageData))
                {
                    updateBeginOnDemand();

                    var viewId = GeViewId(item);
                    var view = GetView(item);

                    var page = Manager.CreatePage();
                    // Requires SectionController to be set once any new item appears; the
                    // null-forgiving access throws otherwise.
                    var pageSectionSlot = SectionController!.RegisterSection(SectionRootId, page, viewId, view);

                    _itemToPageMap[item] = pageData = (page, pageSectionSlot);
                    _pageToItemMap[page] = item;
                    if (page is IControlWithDataStateColor dataStateControl && _itemStateStyleProvider is not null)
                        dataStateControl.DataStateColor = _itemStateStyleProvider.GetDataStateColor(item);
                    Manager.Pages.Insert(i, page);
                }

                // The caption is recomputed for every item on each pass and shortened with
                // EllipsisTo(70).
                pageData.Item1.Caption = GetViewDisplay(item).EllipsisTo(70);
            }

            // - Removed items
            if (items.Count < _itemToPageMap.Count)
            {
                updateBeginOnDemand();

                // Materialized before mutating the dictionary, since removing keys while
                // enumerating Keys would throw.
                var removedItems = _itemToPageMap.Keys.Where(x => !items.Contains(x)).ToList();
                foreach (var removedItem in removedItems)
                {
                    var data = _itemToPageMap[removedItem];
                    var removedItemPage = data.Item1;
                    var removedItemSectionSlot = data.Item2;

                    _itemToPageMap.Remove(removedItem);
                    _pageToItemMap.Remove(removedItemPage);
                    Manager.Pages.Remove(removedItemPage);

                    SectionController!.UnregisterSection(removedItemSectionSlot);
                }
            }

            // - Order
            for (var i = 0; i < items.Count; i++)
            {
                var item = items[i];
                var page = _itemToPageMap[item].Item1;

                if (Manager.Pages[i] == page)
                    continue;

                updateBeginOnDemand();
                Manager.Pages.Remove(page);
                Manager.Pages.Insert(i, page);
            }
        }
        finally
        {
            if (updateBegan)
                (Manager as IControlWithBatchUpdate)?.EndUpdate();
        }
    }

    /// <summary>
    /// Falls back to null when no id member is set.
    /// </summary>
    private string? GeViewId(object model) => _viewIdMember.IsEmpty ? null : _viewIdMember[model]?.ToString();
    /// <summary>
    /// Without a view member, the item itself serves as the view.
    /// </summary>
    private object GetView(object model) => _viewMember.IsEmpty ? model : _viewMember[model]!;
    private string? GetViewDisplay(object model) => _displayMember.IsEmpty ? model.ToString() : _displayMember[model]?.ToString();
    /// <summary>
    /// Only a value of exactly false hides an item; null or non-bool values keep it visible.
    /// </summary>
    private bool GetViewCanRead(object model) => _canReadMember.IsEmpty || _canReadMember[model] is not false;

    /// <summary>
    /// Stops listening and drops the source but leaves existing pages and sections in place.
    /// </summary>
    void IControlWithCleanupBindings.CleanupBindings()
    {
        UnsubscribePagesChanges();
        _pagesSource = null;
    }
}
