/*
 * Hosts the designer components and chooses the view that is shown. OnViewCreating shows the only
 * component directly, or shows a list when there are more or none. Setting ActiveView wraps the
 * new view in a navigation model when that model's Location has more than one entry, and the
 * navigation model sends its own view changes back through this ActiveView. SelectColumn shows a
 * column browser parented to the calling component. OnClosing validates the components before
 * Closed is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components.States;
using FenraNix.UI.Platform.Resources;

namespace FenraNix.UI.ViewModels
{
    [UIWindowLayout(800, 600)]
    [UIWindowEvents(OnClosing = nameof(OnClosing))]
    [UIViewEvents(OnViewCreating = nameof(OnViewCreating))]
    internal class DataSourceViewDesignerViewModel
	{
		private object _activeView;

		public DataSourceColumnResolver DataSourceResolver { get; }
		public IList<DataSourceViewDesignerComponentViewModel> Components { get; } = new List<DataSourceViewDesignerComponentViewModel>();

		[UILayout(21, RowSizeMode = SizeMode.Fill)]
		public object ActiveViewWithNavigation { get; private set; }
		public object ActiveView
		{
			get => _activeView;
			set
			{
				// The comparison is by reference, so assigning the current view again does not
				// rebuild the navigation wrapper.
				if (_activeView != value)
				{
					_activeView = value;
					var navigation = new CustomNavigationViewModel(this, value);
					ActiveViewWithNavigation = navigation.Location.Count > 1 ? navigation : value;
				}
			}
		}

		internal event EventHandler Closed;

        public DataSourceViewDesignerViewModel(DataSourceColumnResolver dataSourceResolver)
        {
            DataSourceResolver = dataSourceResolver ?? throw new ArgumentNullException(nameof(dataSourceResolver));
        }

		public void OnViewCreating()
		{
            ActiveView = Components.Count == 1 ? Components[0] : (object)new DataSourceViewDesignerComponentListViewModel(this);
			// AddColumn runs only when the single component is a list layout designer.
			if (ActiveView is ListLayoutDesignerViewModel list)
				list.AddColumn();
        }
        /// <summary>
        /// Every component is validated, and only the first error message is kept. For example, if
        /// B fails with "Name missing" and C fails with "Bad width", the question reads "Name
        /// missing Continue and discard invalid entries?". When anything is invalid, a refresh and
        /// that question are chained before the closing action.
        /// </summary>
        public IUICommandResult OnClosing()
        {
            var invalid = false;
            var invalidMessage = (string)null;

            // Closed is raised only when this action runs, not when it is built.
            var closedCommand = new UIAction(() => Closed?.Invoke(this, EventArgs.Empty));

            foreach (var component in Components)
            {
                if (!component.Validate(out var errorMessage))
                {
                    invalid = true;
                    invalidMessage ??= errorMessage;
                }
            }

            if (invalid)
            {
                return UICommand.Then(
                    UICommand.Then(
                        UICommand.Refresh(),
                        UICommand.Question(invalidMessage + " Continue and discard invalid entries?")),
                    closedCommand
                );
            }

            return closedCommand;
        }

		public ListLayoutDesignerViewModel CreateListComponent(ListLayoutModel layout)
		{
			var viewModel = new ListLayoutDesignerViewModel(this);
			viewModel.LoadLayout(layout);
			return viewModel;
        }

        /// <summary>
        /// Both modes use the add view, so onSelected runs for each entered leaf and the browser
        /// returns no close result.
        /// </summary>
        internal void SelectColumn(DataSourceViewDesignerComponentViewModel parent, Action<ColumnDescriptorInfo> onSelected, bool singleSelect = false)
        {
            var browser = ColumnBrowserViewModel.CreateAddColumnView(DataSourceResolver, onSelected);
            browser.Parent = parent;
            if (singleSelect)
            {
                browser.SelectCaptionFunc = c => Strings.ListLayoutDesignerViewModel_Select;
                browser.Caption = Strings.ListLayoutDesignerViewModel_SelectColumn;
            }
            else
            {
                var list = parent as ListLayoutDesignerViewModel;
                // The check mark is available only when the parent is a list layout designer; its
                // columns are compared with == to the browsed column.
                if (list != null)
                    browser.IsSelectedFunc = c => list.Columns.Any(x => x.Column == c);
                // The caption switches between remove and add depending on whether the focused
                // column is already in the list.
                browser.SelectCaptionFunc = c => browser.IsSelectedFunc(c) ? Strings.ListLayoutDesignerViewModel_RemoveSelected : Strings.ListLayoutDesignerViewModel_AddSelected;
                browser.Caption = Strings.ListLayoutDesignerViewModel_EditColumns;
            }

            ActiveView = browser;
        }

        public override string ToString() => Strings.DataSourceViewDesignerViewModel_Caption; 

        /// <summary>
        /// The setter sends navigation choices through the designer's ActiveView, which builds a
        /// new wrapper. The constructor uses the base setter so that building a wrapper does not
        /// call back into the owner.
        /// </summary>
        class CustomNavigationViewModel : NavigationViewModel
        {
            private readonly DataSourceViewDesignerViewModel _owner;
            public override object ActiveView { get => base.ActiveView; set => _owner.ActiveView = value; }

            public CustomNavigationViewModel(DataSourceViewDesignerViewModel owner, object view)
            {
                _owner = owner;
                base.ActiveView = view;
            }
        }
    }
}
