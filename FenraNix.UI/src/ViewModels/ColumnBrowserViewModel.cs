/*
 * Builds a tree of columns for browsing and picking them, starting from the resolver's root
 * columns. Each node asks the resolver for its nested columns when it is constructed, but it
 * creates child nodes only when Children is first read, through the owner's CreateColumnsNodes.
 * Nodes read the owner's IsSelectedFunc to draw their check mark. Select passes the focused node
 * to the ColumnEnter delegate set by one of the two factory methods. The collection returned for
 * every level builds an item descriptor that drops the Selected column when no IsSelectedFunc is
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Annotations;
using FenraNix.UI.Platform.Resources;

namespace FenraNix.UI.ViewModels
{
    internal class ColumnBrowserNodeViewModel
    {
        private readonly ColumnBrowserViewModel _owner;
        private readonly IList<ColumnDescriptorInfo> _nested;
        private IList<ColumnBrowserNodeViewModel> _children;

        public ColumnDescriptorInfo Column { get; }

		[UIDisplay(typeof(Strings), nameof(Strings.ColumnBrowserNodeViewModel_Selected))]
		[UIListColumn(16, ColumnType = UIListColumnType.Button)]
        public object Selected => _owner.IsSelectedFunc?.Invoke(Column) == true ? UIPlatformIcons.Check : null;

		[UIDisplay(typeof(Strings), nameof(Strings.ColumnBrowserNodeViewModel_TypeIcon))]
		[UIListColumn(20, ColumnType = UIListColumnType.Button)]
        public object TypeIcon { get; }

        [UIDisplay(typeof(Strings), nameof(Strings.ColumnBrowserNodeViewModel_Name))]
		[UIListColumn(true, 24)]
		public string Name => String.IsNullOrWhiteSpace(Column.DisplayName) ? "[" + Column.Name + "]" : Column.DisplayName;
        public UIFont NameFont => IsLeaf ? UIFont.Default : UIFont.Bold;

        /// <summary>
        /// Leaves return null rather than an empty list. Other nodes build their children once, on
        /// first read, and cache them in _children, so later reads return the same collection.
        /// </summary>
        public IList<ColumnBrowserNodeViewModel> Children => IsLeaf ? null : _children ?? (_children = _owner.CreateColumnsNodes(_nested));
        public bool IsLeaf => _nested.Count == 0;

        public ColumnBrowserNodeViewModel(ColumnBrowserViewModel owner, ColumnDescriptorInfo column)
        {
            Column = column ?? throw new ArgumentNullException(nameof(column));
            _owner = owner ?? throw new ArgumentNullException(nameof(owner));
            // The nested list must be fetched before TypeIcon is set, because IsLeaf reads
            // _nested. This costs one resolver call per node at each level that is built, while
            // grandchildren stay unbuilt until their parent is expanded.
            _nested = owner.ColumnResolver.GetNestedColumns(Column);

            TypeIcon = ColumnDescriptorHelper.GetColumnIcon(column, !IsLeaf);
        }

        public override string ToString() => Name;
    }

    internal class ColumnBrowserViewModel : INavigationViewItem
    {
        public string Caption { get; set; }
        public INavigationViewItem Parent { get; set; }

        internal DataSourceColumnResolver ColumnResolver { get; }
        internal Func<ColumnDescriptorInfo, bool> IsSelectedFunc { get; set; }
        internal Func<ColumnDescriptorInfo, string> SelectCaptionFunc { get; set; }
        private Func<ColumnBrowserNodeViewModel, IUICommandResult> ColumnEnter { get; set; }

		[UITree(nameof(ColumnBrowserNodeViewModel.Children), IsLeafMember = nameof(ColumnBrowserNodeViewModel.IsLeaf), ForceRecursiveView = true, ShowMenu = false, EnterCommand = nameof(Select))]
		public IList<ColumnBrowserNodeViewModel> Columns { get; }
        public ColumnBrowserNodeViewModel ColumnsFocusedItem { get; set; }

        public ColumnBrowserViewModel(DataSourceColumnResolver columnResolver)
        {
            ColumnResolver = columnResolver ?? throw new ArgumentNullException(nameof(columnResolver));
            Columns = CreateColumnsNodes(columnResolver.RootColumns);
            ColumnsFocusedItem = Columns.FirstOrDefault();
        }

        [UICommand(UICommandSection.Dialog, UIKey.None, 32)]
        public IUICommandResult Select() => ColumnEnter?.Invoke(ColumnsFocusedItem);
        public IUICommandStatus CanSelect() => UICommandStatus.CreateAbsolute(ColumnsFocusedItem != null && ColumnsFocusedItem.IsLeaf);
        /// <summary>
        /// Returns null when nothing is focused or no caption delegate is set.
        /// </summary>
        public string GetSelectCaption() => ColumnsFocusedItem != null ? SelectCaptionFunc?.Invoke(ColumnsFocusedItem.Column) : null;

        internal IList<ColumnBrowserNodeViewModel> CreateColumnsNodes(IList<ColumnDescriptorInfo> columns)
        {
            // Columns carrying ObsoleteAttribute are hidden. Nodes with nested columns sort before
            // leaves because false orders before true, and each group is then sorted by its
            // displayed Name. For example, leaf "Amount" and group "Customer" come out as
            // Customer, Amount. The query is deferred and runs inside AddRange.
            var nodes = columns
                .Where(x => !x.Attributes.Any(y => y is ObsoleteAttribute))
                .Select(x => new ColumnBrowserNodeViewModel(this, x))
                .OrderBy(x => x.IsLeaf)
                .ThenBy(x => x.Name);

            // A ColumnCollection is used instead of a plain list so that it can build the item
            // descriptor that depends on this owner.
            var collection = new ColumnCollection(this);
            collection.AddRange(nodes);
            return collection;
        }

        /// <summary>
        /// The callback returns no command result, unlike CreateSelectColumnView, whose callback
        /// returns a close result carrying true.
        /// </summary>
        public static ColumnBrowserViewModel CreateAddColumnView(DataSourceColumnResolver columnResolver, Action<ColumnDescriptorInfo> onAdd)
        {
            var viewModel = new ColumnBrowserViewModel(columnResolver)
            {
                ColumnEnter = c =>
                {
                    onAdd(c.Column);
                    return null;
                }
            };

            return viewModel;
        }
        public static ColumnBrowserViewModel CreateSelectColumnView(DataSourceColumnResolver columnResolver, Action<ColumnDescriptorInfo> onSelected)
        {
            var viewModel = new ColumnBrowserViewModel(columnResolver)
            {
                ColumnEnter = c =>
                {
                    onSelected(c.Column);
                    return UICommand.Close(true);
                }
            };

            return viewModel;
        }

        class ColumnCollection : List<ColumnBrowserNodeViewModel>, ICustomItemTypeDescriptorProvider
        {
            private readonly ColumnBrowserViewModel _owner;

            public ColumnCollection(ColumnBrowserViewModel owner) => _owner = owner;

            public ITypeDescriptor CreateItemTypeDescriptor()
            {
                var builder = new TypeDescriptorBuilder(typeof(ColumnBrowserNodeViewModel));

                // Walking backwards keeps RemoveAt from shifting the entries that have not been
                // visited yet.
                for (var i = builder.Properties.Count - 1; i >= 0; i--)
                {
                    var name = ((IMemberDescriptor)builder.Properties[i]).Name;
                    // IsSelectedFunc is checked when the descriptor is built, so it must be set by
                    // then for the Selected column to be kept.
                    if (name == nameof(ColumnBrowserNodeViewModel.Selected) && _owner.IsSelectedFunc == null)
                        builder.Properties.RemoveAt(i);
                }

                return builder.Create();
            }
        }
    }
}
