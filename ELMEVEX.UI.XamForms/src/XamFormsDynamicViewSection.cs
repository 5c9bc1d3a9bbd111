/*
 * Turns the root view section's commands into toolbar items on its page. RefreshMenuManager
 * reconciles the existing toolbar against the current navigation and context commands: it updates
 * matching items, removes stale ones and adds new ones. Toolbar items wrap commands in
 * ProxyCommand, which checks availability and executes against the section's current model through
 * the manager. The toolbar update message is held back for the whole pass and sent at most once at
 * the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ELMEVEX.UI.Attributes;
using FenraNix.UI.Design;
using FenraNix.UI.Design.Views;
using ELMEVEX.UI.XamForms.Controls;
using ELMEVEX.UI.XamForms.Controls.Menu;
using ELMEVEX.Utils;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms
{
    using FenraNix.UI.Controls;

    public class XamFormsDynamicViewSection : DynamicViewSection
    {
        private bool m_isFirstRefreshMenuManager = true;
        /// <summary>
        /// Leftover commands shown by the overflow popup; the popup delegate reads this field when
        /// it runs, so an existing overflow item always lists the latest set.
        /// </summary>
        private List<UICommandContext> m_commands = null;

        protected internal XamFormsDynamicViewSection(DynamicViewManager manager, object container)
            : base(manager, container)
        {
        }

        protected XamFormsDynamicViewSection(DynamicViewManager manager, object container, DynamicViewSection parent, UIViewSection viewSection)
            : base(manager, container, parent, viewSection)
        {
        }

        protected override DynamicViewSection CreateViewSection(object container, UIViewSection viewSection) => new XamFormsDynamicViewSection(Manager, container, this, viewSection);

        protected override void OnTopLevelContainerChanged()
        {
            base.OnTopLevelContainerChanged();
        }

        protected override void RefreshMenuManager()
        {
            if (!IsRoot)
                return;

            // Only a root section whose view content is a page and that has a view context owns a
            // toolbar.
            var page = View.Content as Page;
            if (page == null || ViewContext == null)
                return;

            var toolbarChanged = false;

            var commands = CommandStatusManager.GeNavigationCommands().ToList();
            // Navigation commands come first, then context commands; every command matched to an
            // existing toolbar item is removed, so what remains still needs a toolbar item.
            var items = new List<UICommandContext>(commands);
            items.AddRange(CommandStatusManager.GetMenuContextCommands());

            // Suppression batches the add, remove and refresh steps below into at most one update
            // message, sent in the finally block.
            IconToolbarItem.SuppressUpdateToolbarItemsMessage = true;
            IconToolbarItem.SuppressUpdateToolbarItemsMessagePending = false;

            try
            {
                const string MoreString = "⫶";

                // Remove items that don't exist in new items list
                IconToolbarItem moreItem = null;
                // Walking backwards lets RemoveAt(i) drop an item without shifting the indices
                // still to be visited.
                for (var i = page.ToolbarItems.Count - 1; i >= 0; i--)
                {
                    // The overflow item is recognised by its text and kept aside rather than
                    // matched against commands.
                    if (page.ToolbarItems[i] is IconToolbarItem item1 && item1.Text == MoreString)
                    {
                        moreItem = item1;
                        continue;
                    }

                    // No proxy command
                    if (!(page.ToolbarItems[i].Command is ProxyCommand command))
                        continue;

                    var realCommand = command.RealCommand;
                    if (realCommand == null)
                        continue;

                    // Matching is by command instance, not by equality.
                    var j = items.FindIndex(x => ReferenceEquals(x.Command, realCommand));
                    if (j < 0)
                    {
                        page.ToolbarItems.RemoveAt(i);
                        toolbarChanged = true;
                        continue;
                    }

                    RefreshToolbarItem((IconToolbarItem)(page.ToolbarItems[i]), items[j]);
                    items.RemoveAt(j);
                }

                // Add new navigation items that have an icon
                foreach (var item in commands.Intersect(items))
                {
                    var newItem = new IconToolbarItem { Order = ToolbarItemOrder.Primary, Command = new ProxyCommand(this, item.Command) };
                    if (RefreshToolbarItem(newItem, item))
                    {
                        page.ToolbarItems.Add(newItem);
                        items.Remove(item);
                        toolbarChanged = true;
                    }
                }

                // On Android the leftover commands become secondary items sorted by display name,
                // so the platform's own overflow menu lists them.
                if (XamFormsPlatform.Instance.Type == XamFormsPlatformType.Android)
                {
                    // Add items that exist new list only
                    foreach (var item in items.OrderBy(x => x.Command.GetDisplayName(x.Parameter)))
                    {
                        var newItem = new IconToolbarItem { Order = ToolbarItemOrder.Secondary, Command = new ProxyCommand(this, item.Command) };
                        RefreshToolbarItem(newItem, item);
                        page.ToolbarItems.Add(newItem);
                    }
                }
                else
                {
                    // Elsewhere the leftover commands go behind a single primary "more" item, and
                    // that item is removed once nothing is left.
                    if (items.Count > 0)
                    {
                        m_commands = items;
                        if (moreItem == null)
                        {
                            var command = new UIDelegateCommand<object>(
                                "__more",
                                MoreString,
                                x =>
                                {
                                    var popup = new PopupMenu();
                                    foreach (var item in m_commands.OrderBy(i => i.Command.GetDisplayName(i.Parameter)))
                                    {
                                        var menuItem = new PopupMenuItem { Icon = item.Command.GetImage(24, item.Parameter), Text = item.Command.GetDisplayName(item.Parameter), Tag = item };
                                        popup.ItemsSource.Add(menuItem);
                                    }
                                    popup.OnItemSelected += e => (e.Tag as UICommandContext)?.Execute();
                                    popup.ShowPopup(page);
                                },
                                x => m_commands.Any(y => y.Command.CanExecute(y.Parameter)));
                            moreItem = new IconToolbarItem { Text = MoreString, Order = ToolbarItemOrder.Primary, Command = new ProxyCommand(this, command) };
                            page.ToolbarItems.Add(moreItem);
                        }
                    }
                    else if (moreItem != null)
                        page.ToolbarItems.Remove(moreItem);
                }
            }
            finally
            {
                IconToolbarItem.SuppressUpdateToolbarItemsMessage = false;
                // The message is sent when this pass changed the toolbar or when the pending flag
                // is set by the end of the pass.
                if (toolbarChanged || IconToolbarItem.SuppressUpdateToolbarItemsMessagePending)
                    IconToolbarItem.SendUpdateToolbarItemsMessage(this);
            }
        }

        /// <summary>
        /// Applies the 32-pixel icon and returns false when the item has no icon and cannot be
        /// shown. On Android an icon-less item is moved to the secondary menu instead and shown
        /// with its display name as text. Primary items carry only the icon.
        /// </summary>
        private bool RefreshToolbarItem(IconToolbarItem item, UICommandContext context)
        {
            var icony32A = context.Command.GetImage(32, context.Parameter);
            if (icony32A is object)
                item.Icon = icony32A;
            else if (XamFormsPlatform.Instance.Type == XamFormsPlatformType.Android)
                item.Order = ToolbarItemOrder.Secondary;
            else
                return false;

            if (item.Order != ToolbarItemOrder.Primary)
                item.Text = context.Command.GetDisplayName(context.Parameter);

            return true;
        }


        internal class ProxyCommand : ICommand
        {
            private readonly XamFormsDynamicViewSection m_owner;

            public event EventHandler CanExecuteChanged;

            public IUICommand RealCommand { get; }

            public ProxyCommand(XamFormsDynamicViewSection owner, IUICommand command)
            {
                m_owner = owner;
                RealCommand = command;
            }

            /// <summary>
            /// No model means the command is unavailable; a command that reports no status counts
            /// as available.
            /// </summary>
            public bool CanExecute(object parameter)
            {
                var modelItem = m_owner.ViewContext.Model;
                if (modelItem == null)
                    return false;

                return RealCommand.GetStatus(modelItem)?.Available ?? true;
            }

            public virtual void Execute(object parameter)
            {
                var modelItem = m_owner.ViewContext.Model;
                if (modelItem == null)
                    return;

                // The command runs against the view's current model, not the toolbar parameter,
                // and is routed through the manager with this section as the source.
                m_owner.Manager.ExecuteCommand(m_owner, new UICommandContext(RealCommand, modelItem, m_owner));
            }
        }
    }
}
