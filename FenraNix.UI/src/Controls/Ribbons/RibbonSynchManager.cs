/*
 * Keeps a ribbon control's pages, groups, quick toolbar, page header, status bar and application
 * menu in step with a MenuSource, one call to Synchronize at a time. Synchronize sorts the menu's
 * sections by kind and hands each to a rebuild method; these work down page, page group and
 * item-link collections, and all of them meet in RebuildGroup. RebuildGroup creates one ribbon
 * item per source and keeps it in four dictionaries shared by the whole class: source to item,
 * item to source, (section, source) to link, and source to live link count. An item leaves the
 * ribbon and loses its event handlers only when its last link goes. Clicks from ribbon items and
 * from the generated application-menu views all go through ExecuteMenuItem, and Dispose
 * synchronizes against no menu to tear everything down.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using FenraNix.UI.Annotations;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Menus;
using FenraNix.UI.Platform.Resources;
using FenraNix.Utils;

namespace FenraNix.UI.Controls.Ribbons
{
    internal class RibbonSynchManager : IDisposable
    {
        /// <summary>
        /// Dictionary key for one link: the section it belongs to plus the source item, so the same
        /// source can own separate links in different sections.
        /// </summary>
        private struct LinkAddress
        {
            private readonly UICommandSection _path;
            private readonly MenuSourceItem _source;

            public LinkAddress(UICommandSection path, MenuSourceItem source)
            {
                _path = path;
                // A null source is rejected because Equals and GetHashCode both read it.
                _source = source ?? throw new ArgumentNullException(nameof(source));
            }

            public override bool Equals(object obj)
            {
                return obj is LinkAddress && Equals((LinkAddress)obj);
            }
            private bool Equals(LinkAddress other)
            {
                // The section is compared by value and the source by its own Equals, so two
                // addresses built from the same pair always find the same link.
                return _path == other._path && Equals(_source, other._source);
            }
            public override int GetHashCode()
            {
                unchecked
                {
                    // Mixes the section's integer value with the source hash; for example, section
                    // value 2 with source hash 5 gives (2 * 397) ^ 5 = 794 ^ 5 = 799.
                    return ((int)_path * 397) ^ _source.GetHashCode();
                }
            }
        }

        private object _owner;
        private IRibbonControl _ribbon;

        /// <summary>
        /// One ribbon item per source item; RebuildGroup reuses an entry here instead of creating a
        /// second item for the same source.
        /// </summary>
        private readonly Dictionary<MenuSourceItem, IRibbonItem> _itemsMap = new Dictionary<MenuSourceItem, IRibbonItem>();
        /// <summary>
        /// The link that currently represents each (section, source) pair. An entry is added when
        /// the link is created and removed only by RemoveLink.
        /// </summary>
        private readonly Dictionary<LinkAddress, IRibbonItemLink> _linksMap = new Dictionary<LinkAddress, IRibbonItemLink>();
        /// <summary>
        /// Number of live links per source across all sections. When it drops to zero, RemoveLink
        /// removes the item from the ribbon and from every map.
        /// </summary>
        private readonly Dictionary<MenuSourceItem, int> _linksCounter = new Dictionary<MenuSourceItem, int>();
        /// <summary>
        /// Reverse of _itemsMap. It lets click handlers, status alignment and RemoveLink find the
        /// source of an item, and it marks which items this manager owns.
        /// </summary>
        private readonly Dictionary<IRibbonItem, MenuSourceItem> _sourceMap = new Dictionary<IRibbonItem, MenuSourceItem>();

        /// <summary>
        /// Section stored for the application menu; the app menu handlers read it lazily, when the
        /// button is clicked or the backstage content is requested.
        /// </summary>
        private MenuSourceSection _applicationMenu;
        /// <summary>
        /// The first page that got a new visible item during the current Synchronize; it is
        /// selected once the rebuild is done.
        /// </summary>
        private IRibbonPage _firstNewPage;
        /// <summary>
        /// Set by RebuildGroup whenever it creates a visible item; RebuildPages clears it before
        /// each page, so after the page is rebuilt it says whether that page gained one.
        /// </summary>
        private bool _newItemCreated;

        public RibbonSynchManager(object owner, IRibbonControl ribbon)
        {
            _owner = owner ?? throw new ArgumentNullException(nameof(owner));
            _ribbon = ribbon ?? throw new ArgumentNullException(nameof(ribbon));
        }

        /// <summary>
        /// Passing null clears every section the manager built, since each rebuild method treats a
        /// null section as empty.
        /// </summary>
        public void Synchronize(MenuSource menu)
        {
            // Groups
            MenuSourceSection section_applicationMenu = null;
            MenuSourceSection section_navigation = null;
            MenuSourceSection section_mainMenu = null;
            MenuSourceSection section_pages = null;

            MenuSourceSection section_quickToolbar = null;
            MenuSourceSection section_statusLeft = null;
            MenuSourceSection section_statusRight = null;
            MenuSourceSection section_pageHeader = null;

            // Detect groups
            if (menu != null)
                foreach (var section in menu.Sections)
                    switch (section.Section)
                    {
                        // If a menu holds several sections of the same kind, the last one wins;
                        // section kinds not listed here are ignored.
                        case UICommandSection.ApplicationMenu:
                            section_applicationMenu = section;
                            break;

                        case UICommandSection.Navigation:
                            section_navigation = section;
                            break;

                        case UICommandSection.MainMenu:
                            section_mainMenu = section;
                            break;

                        case UICommandSection.Pages:
                            section_pages = section;
                            break;

                        case UICommandSection.QuickToolbar:
                            section_quickToolbar = section;
                            break;

                        case UICommandSection.Status:
                            // Status items end up left-aligned and StatusBar items right-aligned
                            // (see RebuildStatusBar).
                            section_statusLeft = section;
                            break;

                        case UICommandSection.StatusBar:
                            section_statusRight = section;
                            break;

                        case UICommandSection.PageHeader:
                            section_pageHeader = section;
                            break;
                    }

            ((_ribbon as IControlWithBatchUpdate))?.BeginUpdate();

            // Rebuild
            _firstNewPage = null;
            // Rebuilding runs between BeginUpdate and EndUpdate, so the ribbon can apply all
            // changes as one batch; _firstNewPage is reset just before, so only pages created in
            // this pass are considered.
            RebuildApplicationMenu(section_applicationMenu);
            RebuildPages(section_navigation, section_mainMenu, section_pages);
            RebuildQuickToolbar(section_quickToolbar);
            RebuildPageHeader(section_pageHeader);
            RebuildStatusBar(section_statusLeft, section_statusRight);

            // Fix selected page
            var hasApplicationMenu = section_applicationMenu?.Items.Count > 0;
            if (_ribbon is IRibbonControlWithBackstageView backstageViewApplicationMenu)
                backstageViewApplicationMenu.ApplicationButtonContentProvider = hasApplicationMenu ? CreateAppMenu : null;
            else if (_ribbon is IRibbonControlWithMenuButton menuButtonApplicationMenu)
            {
                // Unsubscribing first keeps a single handler attached no matter how many times
                // Synchronize runs, and leaves none when the menu is empty.
                menuButtonApplicationMenu.MenuButtonClicked -= OnAppMenuButtonClicked;
                if (hasApplicationMenu)
                    menuButtonApplicationMenu.MenuButtonClicked += OnAppMenuButtonClicked;
            }

            // Brings the first page that gained new visible commands into view; if nothing new
            // appeared, the user's current page is kept.
            if (_firstNewPage != null)
                _ribbon.SelectedPage = _firstNewPage;

            ((_ribbon as IControlWithBatchUpdate))?.EndUpdate();
        }

        #region Private: Rebuild

        /// <summary>
        /// Combines the three page-related sections into one page → group → item tree, then merges
        /// entries with the same caption so, for example, Navigation and MainMenu both land on the
        /// single General page.
        /// </summary>
        private void RebuildPages(
            MenuSourceSection navigation,
            MenuSourceSection mainMenu,
            MenuSourceSection pages)
        {
            var moveMinimumLevel = 0;
            if (navigation != null) moveMinimumLevel++;
            if (mainMenu != null) moveMinimumLevel++;

            var items = new List<MenuSourceItem>(moveMinimumLevel + pages?.Items.Count ?? 0);

            if (navigation != null)
            {
                // Navigation items are wrapped twice, as a General group inside a General page, so
                // they reach the item level of the tree.
                var tabMainItemGroup = new MenuSourceGroup(Strings.General, navigation.Items);
                var tabMainGroup = new MenuSourceGroup(Strings.General, new MenuSourceItem[] { tabMainItemGroup });
                items.Add(tabMainGroup);
            }

            if (mainMenu != null)
            {
                // MainMenu items are brought to a group depth of 1, with the callback supplying
                // groups captioned Strings.Other, and the result becomes the General page.
                var rebuild = MenuSource.RebuildWithMinimumGroupLevel(
                    mainMenu.Items,
                    1,
                    (level, elements) => new MenuSourceGroup(Strings.Other, elements));

                var tabMain = new MenuSourceGroup(Strings.General, rebuild);
                items.Add(tabMain);
            }

            if (pages != null)
            {
                // Pages items already stand at page level, so they are brought to depth 2 (page
                // and group) and added without a wrapper.
                var rebuild = MenuSource.RebuildWithMinimumGroupLevel(
                    pages.Items,
                    2,
                    (level, elements) => new MenuSourceGroup(Strings.Other, elements));

                items.AddRange(rebuild);
            }

            var rebuildedItems = MenuSource.MergeGroupsByCaption(items);
            RebuildPages(rebuildedItems);
        }

        /// <summary>
        /// New quick toolbar links are always appended; RebuildGroup then moves them into source
        /// order.
        /// </summary>
        private void RebuildQuickToolbar(MenuSourceSection section)
        {
            RebuildGroup(
                UICommandSection.QuickToolbar,
                section?.Items,
                _ribbon.QuickToolbarItemLinks,
                x => _ribbon.InsertQuickToolbarItemLink(_ribbon.QuickToolbarItemLinks.Count, x));
        }
        private void RebuildPageHeader(MenuSourceSection section)
        {
            RebuildGroup(
                UICommandSection.PageHeader,
                section?.Items,
                _ribbon.PageHeaderItemLinks,
                x => _ribbon.InsertPageHeaderItemLink(_ribbon.PageHeaderItemLinks.Count, x));
        }
        /// <summary>
        /// Both status sections share one link collection and the same Status key, so left and
        /// right items are synchronized together.
        /// </summary>
        private void RebuildStatusBar(
            MenuSourceSection status,
            MenuSourceSection statusBar)
        {
            // The lists are concatenated only when both exist; otherwise whichever one is present
            // is used directly, or null, which clears the status bar.
            IList<MenuSourceItem> items = status != null && statusBar != null
                ? status.Items.Concat(statusBar.Items).ToList()
                : status?.Items ?? statusBar?.Items;
            RebuildGroup(
                UICommandSection.Status,
                items,
                _ribbon.StatusItemLinks,
                item =>
                {
                    // _sourceMap already holds the item at this point because RebuildGroup
                    // registers new items before creating links. The alignment is set only when
                    // the link is created.
                    item.Alignment = status?.Items.Contains(_sourceMap[item]) == true
                        ? RibbonItemLinkAlignment.Left
                        : RibbonItemLinkAlignment.Right;

                    return _ribbon.InsertStatusItemLink(_ribbon.StatusItemLinks.Count, item);
                });
        }
        /// <summary>
        /// Only stores the section; the menu content is built on demand by CreateAppMenu or
        /// OnAppMenuButtonClicked.
        /// </summary>
        private void RebuildApplicationMenu(MenuSourceSection applicationMenu)
        {
            _applicationMenu = applicationMenu;
        }

        /// <summary>
        /// With no sources, every page is emptied of this manager's links and dropped once it has
        /// no groups; pages that still hold links to items from elsewhere are kept.
        /// </summary>
        private void RebuildPages(IList<MenuSourceItem> sources)
        {
            var pages = _ribbon.Pages;
            if (sources == null || sources.Count == 0)
            {
                for (var i = pages.Count - 1; i >= 0; i--)
                {
                    var page = pages[i];
                    RebuildPage(page, null);

                    if (page.Groups.Count == 0)
                        pages.RemoveAt(i);
                }

                if (pages.Count == 0)
                    pages.Remove(GetOrCreatePage(String.Empty));
            }
            else
            {
                // Starts with every existing page as a removal candidate; each page that matches a
                // caption in the new tree is taken off this set.
                var pagesToRemove = new HashSet<IRibbonPage>(pages);
                var realPages = new List<IRibbonPage>();
                foreach (var (caption, list) in GroupByCaptionWithOther(sources))
                {
                    // Page count before GetOrCreatePage; a higher count afterwards shows the page
                    // was just created and appended.
                    var count = pages.Count;
                    _newItemCreated = false;
                    var page = GetOrCreatePage(caption);
                    RebuildPage(page, list);

                    if (page.Groups.Count == 0)
                        pages.Remove(page);
                    else
                    {
                        // The page is selected only if it got a new visible item and is either
                        // newly created or the first page; for example, adding a button to an
                        // existing second page does not switch the selection.
                        if (_firstNewPage == null && _newItemCreated && (count != pages.Count || pages[0] == page))
                            _firstNewPage = page;
                    }

                    pagesToRemove.Remove(page);
                    // Pages removed as empty just above stay in realPages for now; the ordering
                    // loop below drops them.
                    realPages.Add(page);
                }

                // Pages no longer described by the menu lose this manager's links and are removed
                // if nothing else is left on them.
                foreach (var page in pagesToRemove)
                {
                    RebuildPage(page, null);
                    if (page.Groups.Count == 0)
                    {
                        pages.Remove(page);
                        realPages.Remove(page);
                    }
                }

                // ReSharper disable once ForCanBeConvertedToForeach
                for (var i = 0; i < realPages.Count; i++)
                {
                    // Moves each wanted page to index i. A page that is no longer in Pages is
                    // dropped from realPages and the index is stepped back to retry the slot; for
                    // example, Pages [B, A] with realPages [A, B] becomes [A, B] after one move.
                    var page = realPages[i];
                    if (i < pages.Count && pages[i] == page)
                        continue;

                    if (pages.Remove(page))
                        pages.Insert(i, page);
                    else
                        realPages.RemoveAt(i--);
                }
            }
        }
        /// <summary>
        /// Same scheme as RebuildPages one level down: groups are matched by caption, refilled,
        /// emptied groups are removed and the rest are reordered to match the sources.
        /// </summary>
        private void RebuildPage(IRibbonPage page, IList<MenuSourceItem> sources)
        {
            if (sources == null || sources.Count == 0)
            {
                for (var i = page.Groups.Count - 1; i >= 0; i--)
                {
                    var group = page.Groups[i];
                    RebuildGroup(
                        UICommandSection.Pages,
                        null,
                        group.ItemLinks,
                        x => group.InsertItemLink(group.ItemLinks.Count, x));

                    if (group.ItemLinks.Count == 0)
                        page.Groups.RemoveAt(i);
                }
            }
            else
            {
                // Existing groups of the page start as removal candidates; every group matched by
                // caption is taken off this set.
                var groupsToRemove = new HashSet<IRibbonPageGroup>(page.Groups);
                var realGroups = new List<IRibbonPageGroup>();
                foreach (var (caption, list) in GroupByCaptionWithOther(sources))
                {
                    var group = GetOrCreatePageGroup(page, caption);

                    RebuildGroup(
                        UICommandSection.Pages,
                        list,
                        group.ItemLinks,
                        x => group.InsertItemLink(group.ItemLinks.Count, x));

                    groupsToRemove.Remove(group);
                    realGroups.Add(group);
                }

                // Groups the menu no longer names lose this manager's links and are dropped if
                // they end up empty.
                foreach (var group in groupsToRemove)
                {
                    RebuildGroup(
                        UICommandSection.Pages,
                        null,
                        group.ItemLinks,
                        x => group.InsertItemLink(group.ItemLinks.Count, x));

                    if (group.ItemLinks.Count == 0)
                    {
                        page.Groups.Remove(group);
                        realGroups.Remove(group);
                    }
                }

                // ReSharper disable once ForCanBeConvertedToForeach
                for (var i = 0; i < realGroups.Count; i++)
                {
                    // Moves groups into source order the same way pages are ordered, dropping
                    // entries that were already removed from the page.
                    var group = realGroups[i];
                    if (i < page.Groups.Count && page.Groups[i] == group)
                        continue;

                    if (page.Groups.Remove(group))
                        page.Groups.Insert(i, group);
                    else
                        realGroups.RemoveAt(i--);
                }
            }
        }
        /// <summary>
        /// Makes a link collection show exactly the given sources, in order. Items and links are
        /// reused through the shared maps, createLink adds any missing link, and links whose item
        /// this manager did not create are never touched.
        /// </summary>
        private void RebuildGroup(UICommandSection path, IList<MenuSourceItem> sources, IList<IRibbonItemLink> collection, Func<IRibbonItem, IRibbonItemLink> createLink)
        {
            // Iterates backwards because RemoveLink removes entries from collection.
            if (sources == null || sources.Count == 0)
                // ReSharper disable once ForCanBeConvertedToForeach
                for (var i = collection.Count - 1; i >= 0; i--)
                    RemoveLink(collection[i]);
            else
            {
                // Every current link starts as stale; each one still backed by a source is taken
                // off the set.
                var linksToRemove = new HashSet<IRibbonItemLink>(collection);
                foreach (var source in sources)
                {
                    // A source seen for the first time gets an item that is bound, added to the
                    // ribbon and registered in both maps before its link is created.
                    if (!_itemsMap.TryGetValue(source, out var item))
                    {
                        item = CreateItem(source);
                        BindItem(source, item);

                        // Only visible new items count toward choosing a page to select.
                        _newItemCreated |= item.Visible;

                        _ribbon.Items.Add(item);
                        _itemsMap.Add(source, item);
                        _sourceMap.Add(item, source);
                    }

                    // The key is section plus source, so a source already linked in this section
                    // keeps its existing link.
                    if (_linksMap.TryGetValue(new LinkAddress(path, source), out var link))
                        linksToRemove.Remove(link);
                    else
                    {
                        link = createLink(item);
                        _linksMap.Add(new LinkAddress(path, source), link);
                        // Counts the new link; a source not yet in the counter starts from the
                        // default value of TryGetValueDefault.
                        _linksCounter[source] = _linksCounter.TryGetValueDefault(source) + 1;
                    }
                }

                foreach (var link in linksToRemove)
                    RemoveLink(link);

                // More sources than links means several sources share one link, for example when
                // the same source is listed twice; the order fix below cannot work then, so it is
                // skipped, and the check throws only while a debugger is attached.
                if (sources.Count > collection.Count)
                {
                    if (Debugger.IsAttached)
                        throw new Exception("Rebuild ribbon: sources.Count > collection.Count");
                    return;
                }

                // Fix order
                for (var i = 0; i < sources.Count; i++)
                {
                    // Places the link for source i at position i by pulling it forward from later
                    // in the collection; links this manager does not own drift past the end of the
                    // source range.
                    var link = _linksMap[new LinkAddress(path, sources[i])];
                    if (collection[i] != link)
                        for (var j = i + 1; j < collection.Count; j++)
                            if (collection[j] == link)
                            {
                                collection.RemoveAt(j);
                                collection.Insert(i, link);
                                break;
                            }
                }
            }


            #region Local

            // Removes one link from this collection and, when it was the source's last link,
            // removes the item and its bindings as well.
            void RemoveLink(IRibbonItemLink link)
            {
                var item = link.Item;
                // Links to items this manager did not create are left in place.
                if (!_sourceMap.TryGetValue(item, out var source))
                    return;

                // Nothing is updated unless the link really was in this collection, so the counter
                // never drops for a link that was not removed.
                if (!collection.Remove(link))
                    return;

                _linksMap.Remove(new LinkAddress(path, source));
                // An item shared by several sections, such as a page and the quick toolbar,
                // survives until its final link is removed.
                if (--_linksCounter[source] <= 0)
                {
                    _ribbon.Items.Remove(item);
                    _sourceMap.Remove(item);
                    _itemsMap.Remove(source);
                    _linksCounter.Remove(source);

                    UnbindItem(source, item);
                }
            }

            #endregion
        }

        #endregion

        #region Ribbon Objects Creation

        /// <summary>
        /// Pages are matched by exact caption equality; a missing page is created and appended at
        /// the end of Pages.
        /// </summary>
        private IRibbonPage GetOrCreatePage(string pageCaption)
        {
            var page = _ribbon.Pages.FirstOrDefault(x => x.Caption == pageCaption);
            if (page == null)
            {
                page = _ribbon.CreatePage();
                page.Caption = pageCaption;
                _ribbon.Pages.Add(page);
            }
            return page;
        }
        /// <summary>
        /// Groups are matched within the given page by exact caption; a missing group is created
        /// and appended at the end of the page's groups.
        /// </summary>
        private IRibbonPageGroup GetOrCreatePageGroup(IRibbonPage page, string pageCaption)
        {
            var group = page.Groups.FirstOrDefault(x => x.Caption == pageCaption);
            if (group == null)
            {
                group = _ribbon.CreatePageGroup();
                group.Caption = pageCaption;
                page.Groups.Add(group);
            }
            return group;
        }

        /// <summary>
        /// Only buttons that support checking become check-button items; every other source, groups
        /// included, becomes a plain button.
        /// </summary>
        private IRibbonItem CreateItem(MenuSourceItem source)
        {
            var itemType = source is MenuSourceButton button && button.SupportChecked ? RibbonItemType.CheckButton : RibbonItemType.Button;
            return _ribbon.CreateItem(itemType);
        }
        /// <summary>
        /// Copies the source state into the item, then subscribes click and property-change
        /// handlers.
        /// </summary>
        private void BindItem(MenuSourceItem source, IRibbonItem item)
        {
            MoveToItem(source, item);
            // Unsubscribing before subscribing means a handler is never attached twice for the
            // same pair.
            UnbindItem(source, item);

            item.Click += RibbonItem_Click;
            source.PropertyChanged += Source_PropertyChanged;
        }
        private void UnbindItem(MenuSourceItem source, IRibbonItem item)
        {
            item.Click -= RibbonItem_Click;
            source.PropertyChanged -= Source_PropertyChanged;
        }
        /// <summary>
        /// Copies every displayed property from the source to the item; it runs on creation and
        /// again on each property change of the source.
        /// </summary>
        private void MoveToItem(MenuSourceItem source, IRibbonItem item)
        {
            var button = source as MenuSourceButton;
            // The caption is trimmed and passed through EllipsisTo(64); a null caption stays null.
            var caption = source.Caption?.Trim().EllipsisTo(64);

            item.Color = source.Color;
            item.Icon = source.Icon ?? UIPlatformIcons.DefaultForCommand;
            item.Caption = caption;
            item.ShortcutKeyDisplayString = button?.Shortcut;
            // A check item is checked only when its source is a button that supports checking and
            // is checked; otherwise it is cleared.
            if (item is IRibbonCheckButtonItem checkButtonItem)
                checkButtonItem.Checked = button?.SupportChecked == true && button.Checked;
            // Non-button sources such as groups are always enabled and visible.
            item.Enabled = button?.IsEnabled ?? true;
            item.Visible = button?.IsVisible ?? true;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Refreshes the whole item on any property change; the source is still in _itemsMap
        /// because RemoveLink unsubscribes this handler when it removes the mapping.
        /// </summary>
        private void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var source = (MenuSourceItem)sender;
            var item = _itemsMap[source];
            MoveToItem(source, item);
        }
        /// <summary>
        /// The ribbon item itself is passed as the caller; clicks on items no longer mapped are
        /// ignored.
        /// </summary>
        private void RibbonItem_Click(object sender, EventArgs e)
        {
            var item = (IRibbonItem)sender;
            var source = _sourceMap.TryGetValueDefault(item);
            if (source == null)
                return;

            ExecuteMenuItem(item, source);
        }

        #endregion

        /// <summary>
        /// Splits a list into caption buckets: groups with the same caption are merged in order of
        /// first appearance, and loose items go into a final Strings.Other bucket. For example,
        /// [group A(x), y, group B(z), group A(w)] gives [(A, [x, w]), (B, [z]), (Other, [y])].
        /// </summary>
        private IEnumerable<(string caption, IList<MenuSourceItem> items)> GroupByCaptionWithOther(IList<MenuSourceItem> items)
        {
            var buffer = new List<(string, IList<MenuSourceItem>)>(items.Count);
            var other = (List<MenuSourceItem>)null;

            foreach (var item in items)
                if (item is MenuSourceGroup group)
                {
                    var caption = item.Caption;
                    // Merging builds a new list with Concat and ToList, so the groups' own Items
                    // collections are never modified.
                    var index = buffer.IndexOf(x => x.Item1 == caption);
                    if (index < 0)
                        buffer.Add((caption, group.Items));
                    else
                        buffer[index] = (caption, buffer[index].Item2.Concat(group.Items).ToList());
                }
                else
                {
                    if (other == null)
                        other = new List<MenuSourceItem>();

                    other.Add(item);
                }

            // The Other bucket is added only when at least one loose item exists, and always comes
            // last.
            if (other != null)
                buffer.Add((Strings.Other, other));

            return buffer;
        }

        #region App menu

        /// <summary>
        /// Used by ribbons without a backstage view: the application menu opens as a context menu
        /// of the stored items.
        /// </summary>
        private void OnAppMenuButtonClicked(object sender, EventArgs e)
        {
            if (_applicationMenu == null || _applicationMenu.Items.Count == 0)
                return;

            UIManager.ShowContextMenuInternalAsync(this, _applicationMenu.Items);
        }
        /// <summary>
        /// Content provider for backstage-capable ribbons; it builds a fresh view from the stored
        /// section each time it is called, or returns null when the menu is empty.
        /// </summary>
        private IBackstageViewControl CreateAppMenu()
        {
            if (_applicationMenu == null || _applicationMenu.Items.Count == 0)
                return null;

            return CreateBackstageView(_applicationMenu.Items);
        }
        /// <summary>
        /// Lists clickable groups first as tabs, then clickable buttons after one separator that
        /// appears only if tabs exist, whatever the source order. Items that are neither groups nor
        /// buttons are left out.
        /// </summary>
        private IBackstageViewControl CreateBackstageView(IList<MenuSourceItem> items)
        {
            var view = _ribbon.VisualController.Platform.ControlFactory.CreateBackstageViewControl();
            (view as ISupportInitialize)?.BeginInit();

            // Tabs
            foreach (var group in items.OfType<MenuSourceGroup>())
            {
                // Groups that are not clickable get no tab.
                if (!group.GetIsClickable())
                    continue;

                var tab = view.CreateTabItem();
                tab.Caption = group.Caption;
                tab.Image = group.Icon;
                // Tab content is built only when the tab loads its content.
                tab.ContentLoaded += (s, e) => FillBackstageViewTabContent(tab, group);

                view.Items.Add(tab);
            }

            // Buttons
            var addSeparator = view.Items.Count > 0;
            // The separator is added before the first clickable button only, and only after tabs.
            foreach (var button in items.OfType<MenuSourceButton>())
                if (button.GetIsClickable())
                {
                    if (addSeparator)
                    {
                        view.Items.Add(view.CreateSeparator());
                        addSeparator = false;
                    }

                    var btn = CreateBackstageViewButton(view, button);
                    view.Items.Add(btn);
                }

            (view as ISupportInitialize)?.EndInit();

            return view;
        }
        /// <summary>
        /// Picks the content type from the depth of the group: if any child group itself contains
        /// groups, a recent view with tabs is used; otherwise a nested backstage view lists the
        /// children.
        /// </summary>
        private void FillBackstageViewTabContent(IBackstageViewTabItem item, MenuSourceGroup group)
        {
            // True only when the tree has three levels below the tab, for example tab → group →
            // group.
            var hasSuperTree = group.Items.Any(x => x is MenuSourceGroup sGroup && sGroup.Items.Any(y => y is MenuSourceGroup));
            var content = hasSuperTree
                ? CreateRecentView(group)
                : (object)CreateBackstageView(group.Items);

            item.Controls.Add(content);
        }

        /// <summary>
        /// Each clickable child group becomes a tab whose content panel lists its clickable
        /// commands; clickable direct buttons follow in the main panel after a separator if any tab
        /// exists.
        /// </summary>
        private IRecentViewControl CreateRecentView(MenuSourceGroup tabGroup)
        {
            var view = _ribbon.VisualController.Platform.ControlFactory.CreateRecentViewControl();
            (view as ISupportInitialize)?.BeginInit();

            // Tabs
            foreach (var group in tabGroup.Items.OfType<MenuSourceGroup>())
            {
                if (!group.GetIsClickable())
                    continue;

                var tab = view.CreateTabItem();
                tab.Caption = group.Caption;
                tab.Image = group.Icon;

                foreach (var command in group.Items)
                    if (command.GetIsClickable())
                    {
                        var item = CreateRecentViewButton(view, command);
                        tab.ContentPanel.Items.Add(item);
                    }

                view.MainPanel.Items.Add(tab);
            }

            // Buttons
            var hasTabs = view.MainPanel.Items.Count > 0;

            // Only one separator is inserted, before the first button, and only if tabs were
            // created.
            var addSeparator = hasTabs;
            foreach (var button in tabGroup.Items.OfType<MenuSourceButton>())
                if (button.GetIsClickable())
                {
                    if (addSeparator)
                    {
                        view.MainPanel.Items.Add(view.CreateSeparator());
                        addSeparator = false;
                    }

                    var item = CreateRecentViewButton(view, button);
                    view.MainPanel.Items.Add(item);
                }

            // The content panel is shown only when there are tabs to fill it.
            view.Title = tabGroup.Caption;
            view.ShowContentPanel = hasTabs;
            (view as ISupportInitialize)?.EndInit();

            return view;
        }
        /// <summary>
        /// The click handler closes the backstage content first, then runs the command with the
        /// ribbon as the caller.
        /// </summary>
        private IRecentViewItem CreateRecentViewButton(IRecentViewControl view, MenuSourceItem command)
        {
            var item = view.CreateLabelItem();
            item.Caption = command.Caption;
            item.Image = command.Icon;
            item.Click += (s, e) =>
            {
                if (_ribbon is IRibbonControlWithBackstageView ribbon)
                    ribbon.HideApplicationButtonContent();

                ExecuteMenuItem(_ribbon, command);
            };
            return item;
        }
        private IBackstageViewButtonItem CreateBackstageViewButton(IBackstageViewControl view, MenuSourceItem command)
        {
            var item = view.CreateButtonItem();
            item.Caption = command.Caption;
            item.Image = command.Icon;
            item.Click += (s, e) =>
            {
                if (_ribbon is IRibbonControlWithBackstageView ribbon)
                    ribbon.HideApplicationButtonContent();

                ExecuteMenuItem(_ribbon, command);
            };
            return item;
        }

        #endregion

        /// <summary>
        /// Runs a command: buttons handle the click themselves, while groups open a context menu of
        /// their children. Exceptions thrown before or during the awaited menu are shown through
        /// UIManager instead of escaping this async void method.
        /// </summary>
        private async void ExecuteMenuItem(object caller, MenuSourceItem source)
        {
            try
            {
                if (source is MenuSourceButton button)
                    button.OnClick(caller);
                else
                {
                    // Uses the app context of the section controller hosting the ribbon if there
                    // is one, and UIAppContext.Current otherwise.
                    var appContext = (_ribbon.VisualController.Control as IControlWithSectionController)?.SectionController?.AppContext ?? UIAppContext.Current;

                    await appContext.ShowContextMenuAsync(caller, ((MenuSourceGroup)source).Items, source.Caption);
                }
            }
            catch (Exception ex)
            {
                UIManager.ShowExceptionAsync(_owner, ex);
            }
        }

        #region IDisposable

        /// <summary>
        /// A second call returns at once because _ribbon is already null.
        /// </summary>
        public void Dispose()
        {
            if (_ribbon == null)
                return;

            // Synchronizing with no menu removes every link and item this manager created,
            // unsubscribes all item and source handlers, and detaches the application menu, before
            // the references are dropped.
            Synchronize(null);

            _owner = null;
            _ribbon = null;

            _applicationMenu = null;
        }

        #endregion
    }
}
