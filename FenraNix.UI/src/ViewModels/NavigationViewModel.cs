/*
 * Tracks the active view and derives the breadcrumb path to it for the crumb bar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.Utils;

namespace FenraNix.UI.ViewModels
{
    internal class NavigationViewModel : ILinkResolver
    {
        private object _activeView;

        /// <summary>
        /// The crumb bar shows only when the path holds more than one entry.
        /// </summary>
        public bool LocationCanRead
        {
            get => Location.Count > 1;
        }

        [UILayout(16, RowSizeMode = SizeMode.SizeToContent)]
        public virtual object ActiveView
        {
            get => _activeView;
            // Location is rebuilt only when the view actually changes. The Parent chain is
            // reversed so the outermost ancestor comes first, and a value that is not an
            // INavigationViewItem clears the path.
            set
            {
                if (_activeView != value)
                {
                    _activeView = value;
                    Location = value is INavigationViewItem view ? CollectionHelper.Recursive(view, x => x.Parent).Reverse().ToList().AsReadOnly() : Array.Empty<INavigationViewItem>();
                }
            }
        }

        /// <summary>
        /// Navigation items resolve to an action that makes them active; other links resolve to
        /// null.
        /// </summary>
        UIAction ILinkResolver.Resolve(object link)
        {
            if (link is INavigationViewItem item) return new UIAction(() => ActiveView = item);
            return null;
        }

        [UILayout(11)]
        [UICrumbBar(nameof(INavigationViewItem.Caption))]
        public IList<INavigationViewItem> Location { get; private set; } = Array.Empty<INavigationViewItem>();
    }
}
