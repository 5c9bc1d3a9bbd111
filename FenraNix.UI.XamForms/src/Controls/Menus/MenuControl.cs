/*
 * Shows menu items as a grouped list in a XamFormsNavBarControl. Rebuild hands groups to a
 * MenuSourceSynchManager, whose RefreshAction calls Refresh. Refresh turns each top-level
 * MenuSourceGroup into a nav bar group of its visible items, drops empty groups, and routes each
 * item's click to ItemExecutor. TotalHeight estimates the list height from the same data, so a
 * host can size the control.
 */
using System.Linq;
using FenraNix.UI.Controls.Menus;
using FenraNix.UI.Controls.Navigations;
using FenraNix.UI.XamForms.Controls.Navigators;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Menus
{
    internal class MenuControl : ContentView
    {
        private readonly XamFormsNavBarControl _navBarControl = new XamFormsNavBarControl();


        private MenuSourceSynchManager SynchManager { get; }

        public System.Action<MenuSourceItem> ItemExecutor { get; set; }

        /// <summary>
        /// Counts 48 units for each top item but one, plus 48 for each visible grouped item; the
        /// missing row matches the -48 top padding the nav bar uses to hide the first header.
        /// Example: 2 groups with 5 visible items give 48 + 240 = 288.
        /// </summary>
        internal double TotalHeight => (SynchManager.TopItems.Count - 1) * 48 + SynchManager.TopItems.OfType<MenuSourceGroup>().SelectMany(x => x.Items).Where(x => x.GetIsVisible()).Count() * 48;

        public MenuControl()
        {
            SynchManager = new MenuSourceSynchManager
            {
                RefreshAction = Refresh
            };

            Content = _navBarControl;
            IsClippedToBounds = true;
        }

        public void Rebuild(System.Collections.Generic.IList<MenuSourceItem> items)
        {
            // A flat list is wrapped into one group with a null caption; a null list stays null.
            System.Collections.Generic.IList<MenuSourceGroup> list = items != null ? new[] { new MenuSourceGroup((string)null, items) } : null;
            Rebuild(list);
        }
        public void Rebuild(System.Collections.Generic.IList<MenuSourceGroup> groups)
        {
            SynchManager.Recreate(groups.Cast<MenuSourceItem>().ToList(), -1);
        }

        public void ClearBindings()
        {
            SynchManager.Clear();
        }

        private void Refresh()
        {
            // When the manager reports false, the displayed groups are left unchanged.
            if (!SynchManager.Refresh(null, null, false, false, true))
                return;

            var groups = new System.Collections.Generic.List<INavBarGroup>();
            // Only MenuSourceGroup top items become sections; other top-level items are skipped.
            foreach (var group in SynchManager.TopItems.OfType<MenuSourceGroup>())
            {
                var navMenuGroup = _navBarControl.CreateGroup();
                navMenuGroup.Icon = group.Icon;
                navMenuGroup.Caption = group.Caption;

                foreach (var item in group.Items)
                {
                    var visible = item.GetIsVisible();
                    if (visible)
                    {
                        var navItem = _navBarControl.CreateItem();
                        navItem.Icon = item.Icon;
                        navItem.Caption = item.Caption;
                        // The lambda captures this loop's item, so each row reports its own source
                        // item.
                        navItem.Click += (s, e) =>
                        {
                            ItemExecutor?.Invoke(item);
                        };
                        ((XamFormsNavBarControl.Item)navItem).HasMore = item is MenuSourceGroup;
                        navMenuGroup.Items.Add(navItem);
                    }
                }

                // Groups with no visible items are left out.
                if (navMenuGroup.Items.Count > 0)
                    groups.Add(navMenuGroup);
            }

            _navBarControl.Groups = groups;
        }
    }
}
