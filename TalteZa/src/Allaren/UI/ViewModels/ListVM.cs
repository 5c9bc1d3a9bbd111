using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Allaren.Collections.ObjectModel;

namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// A list of items (<see cref="ListItemVM"/>) from a source (<see cref="ReportSource{TModel,TItem}"/>), with a filter,
    /// a search text, a focused item and a multiple selection.
    /// </summary>
    [FenraNix.UI.Annotations.UIView(ActiveMemberProperty = nameof(ActiveMember))]
    public class ListVM : ListSchedulerBaseVM, IListViewModelWithSettings
    {
        private object _items;
        private object _focusedItem;
        private bool _isMultipleSelectMode;
        private string _searchFilter;

        public ListVM(bool customSupportSearchFilter = true, bool autoSearch = true, bool online = false, bool autoLoad = true)
        {
            CustomSupportSearchFilter = customSupportSearchFilter && autoSearch;
            Online = online;
            AutoLoad = autoLoad;
        }

        /// <summary>The list reads the server (online mode) only.</summary>
        public bool Online { get; }

        /// <summary>The list loads its items when shown (otherwise on the first search or refresh).</summary>
        public bool AutoLoad { get; }

        /// <summary>Chooses the focused item: closes the select dialog with it.</summary>
        public FenraNix.UI.IUICommandResult Select() => FenraNix.UI.UICommand.RequestClose(true);

        public bool CustomSupportSearchFilter { get; protected set; }

        /// <summary>The search text the items are filtered by; a change reloads the list when the list searches as one types
        /// (<see cref="CustomSupportSearchFilter"/>), and only such a list shows the search box.</summary>
        [FenraNix.UI.Annotations.UISearch(TargetProperty = nameof(Items)), FenraNix.UI.Annotations.UILabel(Show = false)]
        [FenraNix.UI.Annotations.UIAccess(nameof(CustomSupportSearchFilter))]
        public string SearchFilter
        {
            get => _searchFilter;
            set
            {
                if (SetValue(nameof(SearchFilter), ref _searchFilter, value) && CustomSupportSearchFilter)
                    Refresh();
            }
        }

        /// <summary>Values the list keeps about itself by name (set by its creator, read by its page).</summary>
        public ListVMMetadata Metadata { get; } = new ListVMMetadata();

        /// <summary>The member the view puts the focus in (<see cref="FocusSearch"/>).</summary>
        public string ActiveMember { get; set; }

        public void FocusSearch()
        {
            ActiveMember = nameof(SearchFilter);
            AllarenUIManager.Post(this, 1, () => CallPropertyChanged(nameof(ActiveMember)));
        }

        /// <summary>Shows the filter in a dialog and reloads the list with it.</summary>
        public void ShowFilter()
        {
            if (Filter != null)
                AllarenUIManager.ShowDialog(Filter, null, _ => Refresh());
        }

        [FenraNix.UI.Annotations.UIList(ReadOnly = true, FocusedRowProperty = nameof(FocusedItem), SelectedRowsProperty = nameof(SelectedRows), EnterCommand = nameof(Enter))]
        public virtual object Items
        {
            get => _items ??= CreateItemsCore();
            set => SetValue(nameof(Items), ref _items, value);
        }

        public object FocusedItem
        {
            get => _focusedItem;
            set => SetValue(nameof(FocusedItem), ref _focusedItem, value);
        }

        /// <summary>The identifier of the focused item (<see cref="ListItemVM.Id"/> or an integer <see cref="DisplayVM.Key"/>), or null.</summary>
        public int? FocusedItemKey => FocusedItem is ListItemVM item ? item.Id : (FocusedItem as DisplayVM)?.Key as int?;

        public IList<object> SelectedItems { get; } = new List<object>();

        /// <summary>The selected items (in the multiple select mode), or the focused one.</summary>
        public IList<object> SelectedRows
        {
            get => IsMultipleSelectMode && SelectedItems.Count > 0 ? SelectedItems.ToList() : (FocusedItem != null ? new[] { FocusedItem } : new object[0]);
            set
            {
                SelectedItems.Clear();
                if (value != null)
                    foreach (var item in value)
                        SelectedItems.Add(item);
            }
        }

        public bool IsMultipleSelectMode
        {
            get => _isMultipleSelectMode;
            set => SetValue(nameof(IsMultipleSelectMode), ref _isMultipleSelectMode, value);
        }

        /// <summary>Whether a select list offers Clear (choosing no item); off unless the list's opener allows it.</summary>
        public bool CanClear { get; set; }

        /// <summary>What Enter (a tap) on an item does.</summary>
        public Action EnterAction { get; set; }

        /// <summary>What Enter does when its result closes or keeps the window (a select list).</summary>
        public Func<System.Threading.Tasks.Task<FenraNix.UI.IUICommandResult>> EnterActionWithUIResult { get; set; }

        /// <summary>Whether the list reads its items again each time its view is attached.</summary>
        public bool RefreshOnViewAttach { get; set; }

        public override System.Threading.Tasks.Task<FenraNix.UI.IUICommandResult> OnViewAttached()
        {
            if (RefreshOnViewAttach)
                TryRefresh(true);
            return base.OnViewAttached();
        }

        /// <summary>The application shortcut the list was opened from, or null.</summary>
        public int? RelatedApplicationShortcutId { get; set; }

        /// <summary>Turns the select mode on or off; in a select dialog a tap (Enter) without an action of its own chooses the item.</summary>
        public System.Threading.Tasks.Task SetIsSelectMode(bool isSelectMode)
        {
            IsSelectMode = isSelectMode;
            if (isSelectMode)
                EnterAction ??= () => FenraNix.UI.UIManager.ExecuteAsync(this, FenraNix.UI.UICommand.RequestClose(true));
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public string Title { get; set; }

        public virtual bool PersistListSettings => false;

        public virtual string ListLayoutKey => GetType().FullName;

        public int Count => (Items as IEnumerable)?.Cast<object>().Count() ?? 0;

        protected virtual object CreateItemsCore() => null;

        public void Enter() => EnterAction?.Invoke();

        /// <summary>Loads all the items of the list (off the calling thread), so that they can be read or selected at once.</summary>
        public System.Threading.Tasks.Task PrepareAsync() => Items is IReportSource source ? System.Threading.Tasks.Task.Run(source.Refresh) : System.Threading.Tasks.Task.CompletedTask;

        protected override void RefreshCore()
        {
            if (Items is IReportSource source)
            {
                source.SearchText = SearchFilter;
                source.Refresh();
            }
            OnPropertyChanged(nameof(Items));
        }
    }
}
