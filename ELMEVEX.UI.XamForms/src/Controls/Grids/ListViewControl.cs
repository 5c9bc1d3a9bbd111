/*
 * Xamarin.Forms list that shows any data source through one recycled DynamicCell template, with
 * optional grouping by a property. Setting DataSource or GroupMember calls Recreate. Recreate
 * loads server-mode sources on a background task; other sources are passed straight to EndLoad,
 * which swaps the data into a DataSourceProxy that stays the ItemsSource. Each cell builds its
 * view from the IListViewControl item template and copies values through its bindings, and
 * SwipeCellView adds swipe-revealed command buttons. Touch gestures arriving through
 * IControlWithTouchGestures drive focus, selection mode and swiping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ELMEVEX.Collections.ObjectModel;
using ELMEVEX.Collections.Specialized;
using ELMEVEX.ComponentModel;
using ELMEVEX.Data;
using ELMEVEX.Drawing;
using ELMEVEX.UI.Commands;
using ELMEVEX.UI.Design.ViewModels;
using ELMEVEX.UI.Design.Views;
using ELMEVEX.UI.Desktop.Controls;
using ELMEVEX.UI.Desktop.Controls.Grids;
using ELMEVEX.UI.XamForms.Controls.Common;
using ELMEVEX.UI.XamForms.Controls.Editors;
using ELMEVEX.UI.XamForms.Controls.Layouts;
using ELMEVEX.UI.XamForms.Extensions;
using ELMEVEX.UI.XamForms.Utils;
using ELMEVEX.Utils;
using Xamarin.Forms;
using Grid = Xamarin.Forms.Grid;
using GridUnitType = Xamarin.Forms.GridUnitType;
using Image = ELMEVEX.UI.XamForms.Controls.Editors.ImageEditControl;
using Label = ELMEVEX.UI.XamForms.Controls.Common.LabelControl;
using ListView = Xamarin.Forms.ListView;
using ELMEVEX.Drawing.Layouts;
using ELMEVEX.Drawing.Text;

namespace ELMEVEX.UI.XamForms.Controls.Grids
{
	public class ListViewControl : ListView, IListViewControl, IListBaseControl, IControl, IModelStatePresenter, ICommandExecutor, IControlWithTouchGestures
	{
		/// <summary>
		/// Shared by every data source; CreateItemTemplate always returns it, and cells adapt their
		/// content themselves in RefreshData.
		/// </summary>
		private static readonly DataTemplate s_template = new DataTemplate(typeof(DynamicCell));
		private readonly IControlLayout m_controlInfo;
		/// <summary>
		/// Cell of the most recent selection change, whose highlight is cleared when single-select
		/// replaces the selection.
		/// </summary>
		private SwipeCellView m_lastSelected;
		private readonly List<object> m_selectedItems;
		private IList<object> m_selectedItemsReadOnly;
		private object m_focusedRow;
		private object _dataSource;
		/// <summary>
		/// Incremented by every Recreate; a background load posts EndLoad only while its own number
		/// is still the latest, so results from superseded loads are dropped.
		/// </summary>
		private int m_recreateLoadCount;
		private string _groupMember;
		/// <summary>
		/// The loaded list that cells read when they build their item view.
		/// </summary>
		private IList ActiveDataSource { get; set; }

		/// <summary>
		/// Saved before and restored after every reload unless the load reports a row to scroll to.
		/// </summary>
		public static readonly BindableProperty ScrollPossitionYProperty = BindableProperty.Create("ScrollPossitionY", typeof(int), typeof(ListView), 0);

		public ICommandExecutionContext CommandExecutionContext { get; set; }
		public IList<IUICommand> Commands { get; }

		public object DataSource
		{
			get { return _dataSource; }
			set
			{
				if (_dataSource != value)
				{
					// The refresh-request subscription follows the source, so only the current
					// source can trigger BeginRefresh.
					if (_dataSource is IDataSourceWithRefreshRequest)
						((IDataSourceWithRefreshRequest)_dataSource).RefreshRequested -= OnRefreshRequested;

					_dataSource = value;
					if (_dataSource is IDataSourceWithRefreshRequest)
						((IDataSourceWithRefreshRequest)_dataSource).RefreshRequested += OnRefreshRequested;

					Recreate();
					DataSourceChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		public event EventHandler ModelStateChanged;
		public event EventHandler DataSourceChanged;
		public event EventHandler RowEnter;
		public event EventHandler FocusedRowChanged;
		public event EventHandler SelectedRowsChanged;
		public string FindFilterText { get; set; }
		UISectionModel IListViewControl.ItemTemplate { get; set; }

		public object FocusedRow
		{
			get { return m_focusedRow; }
			set
			{
				// Raises FocusedRowChanged only when the new row differs by object.Equals; touch
				// handlers assign the field directly and raise the event themselves.
				if (!object.Equals(m_focusedRow, value))
				{
					m_focusedRow = value;
					FocusedRowChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}
		public IList<object> SelectedRows {
			// A read-only wrapper over the live list, so it reflects later selection changes;
			// assigning SelectedRows has no effect.
			get {
				if(m_selectedItemsReadOnly == null)
					m_selectedItemsReadOnly = new ReadOnlyCollection<object>(m_selectedItems);
				return m_selectedItemsReadOnly;
			}
			set {

			}
		}
		public IModelState ModelState { get; set; }
		public bool Editable { get => false; set { } }
		public bool ReadOnly { get => true; set { } }
		public object Tag { get; set; }

		/// <summary>
		/// Selection mode starts with the first long-tap selection and lasts while any item stays
		/// selected; in this mode taps toggle selection and panning is ignored.
		/// </summary>
		public bool IsSelectMode => this.AllowSelect && m_selectedItems.Count > 0;
		public bool AllowSelect { get; set; }
		public bool MultiSelect { get; set; }
		public string GroupMember
		{
			get { return _groupMember; }
			set
			{
				if (_groupMember != value)
				{
					_groupMember = value;
					if (DataSource != null)
						Recreate();
				}
			}
		}
		public int ScrollPossitionY
		{
			get => (int)GetValue(ScrollPossitionYProperty);
			set => SetValue(ScrollPossitionYProperty, value);
		}

		/// <summary>
		/// RecycleElement reuses cells for different items, which is why SetupContent refreshes
		/// each cell's data.
		/// </summary>
		public ListViewControl() : base(ListViewCachingStrategy.RecycleElement)
		{
			this.m_selectedItems = new List<object>();
			Commands = new List<IUICommand>();
			m_controlInfo = new XamFormsControlInfo(this);
			Footer = new StackLayout { Orientation = StackOrientation.Horizontal };
		}

		public IControlLayout GetControlInfo() => m_controlInfo;

		private void OnRefreshRequested(object sender, EventArgs e)
		{
			// Requests that arrive during a refresh are ignored.
			if (this.IsRefreshing) return;
			this.BeginRefresh();
		}

		private void Recreate()
		{
			HasUnevenRows = true;
			var dataSource = DataSource;
			var asyncLoading = dataSource is IServerModeDataSource;
			bool loaded = !asyncLoading;
			bool refreshing = IsRefreshing;
			// If an async load has not finished 20 ms after Recreate, the refresh indicator is
			// shown. RefreshCommand is cleared around BeginRefresh so showing it does not run the
			// command, which would start another Recreate.
			if (!refreshing)
				UIManager.Post(this, 20, () =>
				{
					if (!loaded)
					{
						var savedRefreshCommand = this.RefreshCommand;
						this.RefreshCommand = null;
						this.BeginRefresh();
						this.RefreshCommand = savedRefreshCommand;
					}
				});

			if (dataSource is IServerModeDataSource)
			{
				Task.Run(() =>
				{
					// Passes the focused row as the search key, so the load can report the row's
					// new position for EndLoad to scroll to.
					if (dataSource is IServerModeDataSourceWithPositionLookup) ((IServerModeDataSourceWithPositionLookup)dataSource).SearchKey = this.FocusedRow;
					// The source is refreshed only when Recreate runs during a pull-to-refresh.
					if (refreshing && dataSource is IRefreshableDataSource) ((IRefreshableDataSource)dataSource).Refresh();

					int? position = null;
					int requestId = Interlocked.Increment(ref m_recreateLoadCount);
					try
					{
						dataSource = ((IServerModeDataSource)dataSource).Load();
						position = ((dataSource as IServerModeDataSourceWithPositionLookup)?.SearchResultPosition);
					}
					catch
					{
						dataSource = null;
						throw;
					}
					finally
					{
						loaded = true;
						if (requestId == m_recreateLoadCount)
							UIManager.Post(this, () => EndLoad(dataSource, position));
					}
				});
			}
			else
			{
				if (refreshing && dataSource is IRefreshableDataSource) ((IRefreshableDataSource)dataSource).Refresh();
				// The counter is bumped here too, so an async load still in flight for an earlier
				// source cannot overwrite this result.
				Interlocked.Increment(ref m_recreateLoadCount);
				EndLoad(dataSource, null);
			}
		}
		private void EndLoad(object dataSource, int? position)
		{
			bool selectChanged = false;
			try
			{
				DataTemplate currentTemplate = dataSource == null ? null : CreateItemTemplate(dataSource);
				if (currentTemplate != null) ItemTemplate = currentTemplate;
				IList dataSourceList;
				// Without a group member the source is shown flat; a source that is not an IList
				// becomes null, which the proxy turns into an empty list.
				if (string.IsNullOrEmpty(GroupMember))
				{
					IsGroupingEnabled = false;
					dataSourceList = dataSource as IList;
				}
				else
				{
					// If the member is not a property of the item type, grouping stays off and the
					// list falls back to the flat source.
					dataSourceList = CreateGroupDataSource(dataSource, GroupMember);
					IsGroupingEnabled = dataSourceList != null;
					GroupDisplayBinding = new Binding("Display");
					GroupHeaderTemplate = new DataTemplate(() =>
					{
						// On a light background (luminosity above 0.5) the header uses the primary
						// text colour with no fill; otherwise it uses the secondary colour, and
						// only below 0.5 is the background colour filled in. At exactly 0.5 the
						// text is secondary and there is no fill.
						var color = UIStyleManager.BackgroundColor.ToColor();
						var result = new Xamarin.Forms.Label
						{
							FontAttributes = FontAttributes.Bold,
							TextColor = color.Luminosity > 0.5 ? StyleColors.Primary.ToColor() : UIStyleManager.SecondaryTextColor.ToColor(),
							VerticalTextAlignment = TextAlignment.Center,
							HorizontalTextAlignment = TextAlignment.Center,
							HorizontalOptions = LayoutOptions.Fill
						};
						if (color.Luminosity < 0.5) result.BackgroundColor = color;
						result.SetBinding(Xamarin.Forms.Label.TextProperty, "Display");
						return new ViewCell { View = result };
					});
					if (dataSourceList == null) dataSourceList = dataSource as IList;
				}

				// Every load clears the selection; SelectedRowsChanged is raised in the finally
				// block only if something had been selected.
				selectChanged = (m_selectedItems.Count > 0);
				m_selectedItems.Clear();
				var oldY = ScrollPossitionY;
				ActiveDataSource = dataSource as IList;
				// The proxy is reused so ItemsSource keeps one instance. The explicit Refresh
				// covers a load that returns the same list, where the DataSource setter returns
				// early without a reset.
				DataSourceProxy list = ItemsSource as DataSourceProxy;
				if (list == null) list = new DataSourceProxy();
				list.DataSource = dataSourceList;
				if (!(ItemsSource is DataSourceProxy)) ItemsSource = list;
				else list.Refresh();
				IsPullToRefreshEnabled = (dataSource as IRefreshableDataSource) != null;
				// Pull-to-refresh reruns the whole Recreate path with the same source.
				RefreshCommand = new Command(() => Recreate());
				// Scrolls only for a position above 0 and inside the list; for example, position 5
				// in a 3-item list restores the saved scroll offset instead.
				if (position != null && position > 0 && dataSource is IList && position < ((IList)dataSource).Count )
				{
					var item = ((IList)dataSource)[position.Value];
					this.ScrollTo(item, ScrollToPosition.Center, false);
				}
				else ScrollPossitionY = oldY;
			}
			finally
			{
				// Posted from the finally block so the refresh indicator stops even when building
				// the list throws.
				UIManager.Post(this, 1, () => this.EndRefresh());
				if (selectChanged) this.SelectedRowsChanged?.Invoke(this, EventArgs.Empty);
			}
		}
		private DataTemplate CreateItemTemplate(object dataSource)
		{
			return s_template;
		}

		private List<GroupModel> CreateGroupDataSource(object dataSource, string member)
		{
			// Groups every item by the property value, loading a lazy list completely first, then
			// orders the groups by key; a null key gives a null display.
			var info = TypeUtils.GetProperty(CollectionHelper.GetItemType(dataSource), member);
			if (info == null) return null;
			if (dataSource is Collections.ObjectModel.ILazyList) ((Collections.ObjectModel.ILazyList)dataSource).LoadAll();
			var result = ((IEnumerable)dataSource).Cast<object>().GroupBy(x => info.GetValue(x)).OrderBy(x => x.Key)
				.Select(x =>
				{
					var groupModel = new GroupModel()
					{
						Display = x.Key?.ToString()
					};
					groupModel.AddRange(x);
					return groupModel;
				}).ToList();
			return result;
		}

		internal class DynamicCell : ViewCell
		{
			private UIView _view;
			public UIView View
			{
				get => _view;
				set
				{
					// Replacing the view swaps the swipe container's content.
					if (_view != value)
					{
						_view = value;
						((SwipeCellView)(base.View)).Content = (Xamarin.Forms.View)value.Content;
					}
				}
			}

			public object DataItem { get; set; }

			public DynamicCell()
			{
				base.View = new SwipeCellView();
			}

			public void RefreshData(ListViewControl control, object dataContext)
			{
				// A cell rebound to the same item does nothing. The view is rebuilt only when the
				// cell has none or the item's type differs from the type the view was built for;
				// otherwise only the bound values are updated.
				if (DataItem == dataContext) return;
				if (View == null || dataContext != null && View.ModelDescriptor.Model.Component.MemberType != dataContext.GetType())
				{
					var model = ((IListViewControl)control).ItemTemplate;
					var dataSource = control.ActiveDataSource;
					var view = ListViewHelpers.CreateItemTemplateFromDataSource(dataSource, model);
					var content = (Xamarin.Forms.View)view.Content;
					// Grid item views get padding 16, row spacing 2, column spacing 5 and no child
					// margins, and labels still on the default font get Body1Font.
					if (content is Grid)
					{
						((Grid)content).Padding = new Thickness(16);
						((Grid)content).RowSpacing = 2;
						((Grid)content).ColumnSpacing = 5;
						foreach (var child in ((Grid)content).Children)
						{
							child.Margin = new Thickness(0d);
							if (child is LabelControl lc && lc.Font.IsDefault) lc.Font = UIStyleManager.Body1Font;
						}
					}
					this.View = view;
				}
				this.DataItem = dataContext;
				foreach (var binding in this.View.DataBindings)
				{
					// Each binding copies the item's value to its control, converted to the target
					// type; equal values are skipped so unchanged controls are not set again.
					var value = binding.SourceMember.Getter(dataContext);
					var prevValue = binding.TargetMember.Getter(binding.Control);
					if (object.Equals(prevValue, value)) continue;
					binding.TargetMember.Setter(binding.Control, DataHelper.TryChangeTypeDefault(value, binding.TargetMember.MemberType, null));
				}
				// A recycled cell may still be swiped aside or animating, so its swipe state is
				// reset and its highlight set from the current selection.
				var element = (SwipeCellView)base.View;
				element.WaitForRollback = false;
				element.Content.AbortAnimation("TranslateTo");
				element.Content.TranslationX = 0d;
				element.RefreshColor((this.Parent as ListViewControl)?.m_selectedItems.Contains(dataContext) == true);
			}
		}
		/// <summary>
		/// One-cell grid that stacks swipe panels behind the content; panels are inserted at index
		/// 0, and the content slides aside to reveal them.
		/// </summary>
		internal class SwipeCellView : Grid
		{
			const int SwipeDuration = 200;
			/// <summary>
			/// Holds the action that a full-width swipe runs when the swipe completes.
			/// </summary>
			private static readonly BindableProperty SwipeAction = BindableProperty.Create("CommandContext", typeof(Action), typeof(View), null);
			/// <summary>
			/// Set by CompleteTranslation; the next PerformTranslation drops the cached panels so
			/// they are rebuilt with current command states.
			/// </summary>
			private bool Completed { get; set; }
			public bool WaitForRollback { get; set; }
			private View _content;
			public View Content
			{
				get
				{
					return _content;
				}
				set
				{
					if (_content != value)
					{
						if (_content != null) this.Children.Remove(_content);
						_content = value;
						if (_content != null) this.Children.Add(_content);
					}
				}
			}

			private View _swipeLeft;
			public View SwipeLeft
			{
				get
				{
					return _swipeLeft;
				}
				set
				{
					if (_swipeLeft != value)
					{
						if (_swipeLeft != null) this.Children.Remove(_swipeLeft);
						_swipeLeft = value;
						if (_swipeLeft != null) this.Children.Insert(0, _swipeLeft);
					}
				}
			}


			private View _swipeRight;
			public View SwipeRight
			{
				get
				{
					return _swipeRight;
				}
				set
				{
					if (_swipeRight != value)
					{
						if (_swipeRight != null) this.Children.Remove(_swipeRight);
						_swipeRight = value;
						if (_swipeRight != null) this.Children.Insert(0, _swipeRight);
					}
				}
			}

			public bool ChangeOpacity { get; set; } = false;

			public SwipeCellView()
			{
				ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			}

			public bool PerformTranslation(double quota)
			{
				var list = GetListView();
				if (list == null) return false;
				if (Completed)
				{
					Completed = false;
					if (SwipeRight != null)
					{
						Children.Remove(SwipeRight);
						SwipeRight = null;
					}
					if (SwipeLeft != null)
					{
						Children.Remove(SwipeLeft);
						SwipeLeft = null;
					}
				}
				// A positive quota means a rightward swipe, which reveals the primary-command
				// panel; with no panel for that direction the quota is forced to 0 and the content
				// stays put.
				var swipeRight = quota > 0;
				var swipeView = GetSwipeView(swipeRight);
				var swipeWrong = swipeRight ? SwipeLeft : SwipeRight;
				if (swipeWrong != null) swipeWrong.IsVisible = false;
				if (swipeView != null) swipeView.IsVisible = true; else quota = 0d;
				if (ChangeOpacity)
					Content.Opacity = 1d - Math.Abs(quota);
				// A panel narrower than the cell caps the slide at its width, while a full-width
				// panel follows the finger. For example, with width 400 and a panel of 80, quota
				// 0.5 gives 80 and quota -0.1 gives -40.
				Content.TranslationX = swipeView != null && swipeView.Width < Width ? Math.Sign(quota) * Math.Min(Math.Abs(quota) * Width, swipeView.Width) : quota * Width;
				return swipeView != null;
			}
			public void CompleteTranslation(double quota, bool moved)
			{
				Completed = true;
				this.WaitForRollback = false;
				var swipeRight = quota > 0;
				var swipeView = GetSwipeView(swipeRight);
				if (swipeView == null)
				{
					Content.TranslateTo(0, 0d, SwipeDuration);
					if (ChangeOpacity) Content.FadeTo(1, SwipeDuration);
					return;
				}
				// A narrow panel fires past half its own width, and a full-width panel past half
				// the cell. For example, panel 80 in a 400-wide cell at quota 0.15 slides 60,
				// which is at least 40, so it fires.
				bool fire = swipeView.Width < Width ? Math.Min(Math.Abs(quota) * Width, swipeView.Width) >= 0.5 * swipeView.Width : (Math.Abs(quota) >= 0.5);
				if (!moved || !fire)
				{
					Content.TranslateTo(0, 0d, SwipeDuration);
					if (ChangeOpacity) Content.FadeTo(1, SwipeDuration);
					return;
				}
				// A narrow panel stays open showing its buttons; a full-width panel slides the
				// content off the cell and runs the stored swipe action.
				if (swipeView.Width < Width)
				{
					Content.TranslateTo(Math.Sign(quota) * swipeView.Width, 0d, SwipeDuration);
					return;
				}
				Content.TranslateTo(Math.Sign(quota) * (Width + 10), 0d, SwipeDuration);
				if (ChangeOpacity) Content.FadeTo(0, SwipeDuration);
				var action = (Action)swipeView.GetValue(SwipeAction);
				if (action == null) return;
				action();	
			}

			private View GetSwipeView(bool swipeRight)
			{
				var current = swipeRight ? SwipeRight : SwipeLeft;
				if (current != null) return current;
				var list = this.GetListView();
				var item = GetDataItem();
				if (list == null || item == null) return null;
				// Commands sort primary first, then by Order, where a missing Order counts as
				// 10000. A right swipe offers only the first primary command and a left swipe the
				// rest; at most four visible and available commands are kept.
				var commands = list.Commands.OrderByDescending(x => (x as IUICommandWithStyle)?.IsPrimary == true).ThenBy(x => (x as IUICommandWithStyle)?.Order ?? 10000).ToList();
				var first = commands.FirstOrDefault(x => (x as IUICommandWithStyle)?.IsPrimary == true);

				var swipeCommands = (swipeRight ? ((first != null ? new[] { first } : new IUICommand[0])) : commands.Where(x => x != first)).
					Select(command =>
					{
						var parameters = new List<CommandExecutionParameter>(2) { new CommandExecutionParameter("Item", item) };
						if (list.SelectedRows != null) parameters.Add(new CommandExecutionParameter("Items", list.SelectedRows));
						return list.CommandExecutionContext.GetCommandContext(list, command, parameters);
					}).
					Where(x => UICommandStatus.IsVisibleAndAvailable(x.Status)).
					Take(4).
					ToList();
				if (swipeCommands.Count == 0) return null;
				// A lone primary command fills the panel; on a left swipe it is wrapped in a
				// star-and-auto grid so the buttons sit at the end.
				var isDuoButton = swipeCommands.Count == 1 && (swipeCommands[0].Command as IUICommandWithStyle)?.IsPrimary == true;
				var cv = new StackLayout()
				{
					Spacing = 0,
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.Fill,
					HorizontalOptions = isDuoButton ? LayoutOptions.Fill : (swipeRight ? LayoutOptions.Start : LayoutOptions.End)
				};
				current = cv;
				if (isDuoButton && !swipeRight)
				{
					var gridLayout = new GridLayoutControl();
					gridLayout.RowDefinitions.Add(gridLayout.CreateRowDefinition(GridLength.Star));
					gridLayout.ColumnDefinitions.Add(gridLayout.CreateColumnDefinition(GridLength.Star));
					gridLayout.ColumnDefinitions.Add(gridLayout.CreateColumnDefinition(GridLength.Auto));
					gridLayout.InsertChild(current, 1, 0, 1, 1);
					current = gridLayout;
				}
				foreach (var command in swipeCommands)
				{
					var executeAction = new Action(() => command.Execute());
					var button = CreateCommandButton(command);
					cv.Children.Add(button);
					if (isDuoButton)
					{
						// The full-swipe action waits for the slide to finish, runs the command,
						// then one tick later slides the content back unless WaitForRollback was
						// cleared meanwhile, as CompleteTranslation and RefreshData do.
						current.SetValue(SwipeAction, (Action)(() => UIManager.Post(this, SwipeDuration, () =>
						{
							WaitForRollback = true;
							executeAction();
							UIManager.Post(this, 1, () => { if (WaitForRollback) Content.TranslateTo(0d, 0d, SwipeDuration); });
						})));
						current.BackgroundColor = button.BackgroundColor;
					}
					else
					{
						// Tapping a button fills the panel with its colour, drops the button out
						// of view, runs the command and slides the content back.
						button.AddTapGesture(() =>
						{
							current.BackgroundColor = button.BackgroundColor;
							button.TranslateTo(0d, Height + 10, SwipeDuration);
							executeAction();
							this.Content.TranslateTo(0d, 0d, SwipeDuration);
						});
					}
				}
				if (swipeRight) this.SwipeRight = current; else this.SwipeLeft = current;
				return current;
			}
			private View CreateCommandButton(UICommandContext command)
			{
				// Default colours fall back to the style's primary background and text colours.
				// Icons are tinted with the text colour, and commands without an image show their
				// name instead. Buttons are 40 wide with an image and 64 wide without one.
				var imageSource = command.Command.GetImage(24, command.Parameter);
				var text = command.Command.GetDisplayName(command.Parameter);
				var backgroundColor = (command.Command as IUICommandWithStyle)?.BackgroundColor ?? StyleColor.Default;
				if (backgroundColor.IsDefault) backgroundColor = UIStyleManager.PrimaryColor;
				var textColor = (command.Command as IUICommandWithStyle)?.Color ?? StyleColor.Default;
				if (textColor.IsDefault) textColor = UIStyleManager.TextColor;
				if (imageSource is IconItem) imageSource = new IconWithColor((IconItem)imageSource, textColor);
				var result = (imageSource == null) ? (View)new Label { Text = text, TextColor = textColor.ToColor(), VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.Fill, HorizontalOptions = LayoutOptions.Fill } : (View)new Image { Value = imageSource, WidthRequest = 24, HeightRequest = 24, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
				var content = new GridLayoutControl();
				content.RowDefinitions.Add(content.CreateRowDefinition(GridLength.Star));
				content.ColumnDefinitions.Add(content.CreateColumnDefinition(GridLength.Star));
				content.Padding = new Thickness(imageSource != null ? 16 : 4, 0, imageSource != null ? 16 : 4, 0);
				content.BackgroundColor = backgroundColor.ToColor();
				content.WidthRequest = imageSource != null ? 40 : 64;
				content.InsertChild(result, 0, 0, 1, 1);
				return content;
			}
			public void RefreshColor(bool selected)
			{
				if (this.Content == null) return;
				this.Content.BackgroundColor = selected ? UIStyleManager.AccentColor.ToColor() : UIStyleManager.BackgroundColor.ToColor();
			}
			/// <summary>
			/// The swipe view's parent is the DynamicCell, whose parent is the list.
			/// </summary>
			private ListViewControl GetListView() => this.Parent?.Parent as ListViewControl;
			public object GetDataItem() => (this.Parent as DynamicCell)?.DataItem;
		}

		protected override void SetupContent(Cell content, int index)
		{
			base.SetupContent(content, index);
			var context = content.BindingContext;
			// The context of a group header cell is the framework's templated items list and is
			// skipped; item cells are refreshed for their new item.
			if (context != null && !(context is Xamarin.Forms.Internals.TemplatedItemsList<ItemsView<Cell>, Cell>))
			{
				(content as DynamicCell)?.RefreshData(this, context);
			}
		}
		void IControlWithTouchGestures.OnTap(VisualElement element)
		{
			var cell = (SwipeCellView)element;
			var item = cell.GetDataItem();
			// A tap on a swiped-aside row only slides it back; in selection mode it toggles
			// selection; otherwise it focuses the row and posts RowEnter.
			if (cell.Content.TranslationX != 0d)
			{
				cell.CompleteTranslation(0d, false);
				return;
			}
			if  (IsSelectMode)
			{
				((IControlWithTouchGestures)this).OnLongTap(cell);
				return;
			}
			var focusedRowChanged = !object.Equals(m_focusedRow, item);
			m_focusedRow = item;
			if (focusedRowChanged) FocusedRowChanged?.Invoke(this, EventArgs.Empty);
			var rowEnterHandler = RowEnter;
			if (rowEnterHandler != null) UIManager.Post(this, 1, () => rowEnterHandler(this, EventArgs.Empty));
		}

		void IControlWithTouchGestures.OnLongTap(VisualElement element)
		{
			var cell = (SwipeCellView)element;
			var item = cell.GetDataItem();
			if (cell.Content.TranslationX != 0d)
			{
				cell.CompleteTranslation(0d, false);
				return;
			}
			if (!AllowSelect) return;
			// The first long tap enters selection mode by selecting this row. Later ones toggle
			// rows; in single-select mode a new selection first clears the others.
			if (!IsSelectMode)
			{
				m_lastSelected = cell;
				m_focusedRow = m_lastSelected.GetDataItem();
				SelectChange(m_lastSelected, true);
				this.FocusedRowChanged?.Invoke(this, EventArgs.Empty);
				this.SelectedRowsChanged?.Invoke(this, EventArgs.Empty);
				return;
			}
			var select = !m_selectedItems.Contains(item);
			// Selecting focuses the item; deselecting moves focus to the last other selected item,
			// or to null if there is none.
			var focusRow = select ? item : m_selectedItems.LastOrDefault(x => !object.Equals(x, item));
			if (select && !MultiSelect)
			{
				m_selectedItems.Clear();
				m_lastSelected?.RefreshColor(false);
			}
			var focusedRowChanged = !object.Equals(m_focusedRow, focusRow);
			m_focusedRow = focusRow;
			m_lastSelected = cell;
			SelectChange(cell, select);
			if (focusedRowChanged) this.FocusedRowChanged?.Invoke(this, EventArgs.Empty);
			this.SelectedRowsChanged?.Invoke(this, EventArgs.Empty);
		}
		void IControlWithTouchGestures.OnPanX(VisualElement element, bool? isDown, double offset)
		{
			if (IsSelectMode) return;
			var cell = (SwipeCellView)(element);
			var item = cell.GetDataItem();
			var focusedRowChanged = !object.Equals(m_focusedRow, item);
			m_focusedRow = item;
			if (focusedRowChanged) FocusedRowChanged?.Invoke(this, EventArgs.Empty);
			// A release completes the swipe with moved set; press and move updates just translate
			// the content.
			if (isDown == false)
				cell.CompleteTranslation(offset, true);
			else
			{
				cell.PerformTranslation(offset);
			}
		}
		VisualElement IControlWithTouchGestures.GetTranslationElement(VisualElement element)
		{
			// The gesture recognizer reads and checks animation on the sliding content, not on the
			// swipe container.
			if (element is SwipeCellView cell) return cell.Content;
			return null;
		}
		private void SelectChange(SwipeCellView cell, bool select)
		{
			if (!select) m_selectedItems.Remove(cell.GetDataItem());
			else m_selectedItems.Add(cell.GetDataItem());
			cell.RefreshColor(select);
		}
		/// <summary>
		/// Stable ItemsSource whose underlying list can be swapped: null becomes an empty array,
		/// every swap raises Reset, and change events of the wrapped list are forwarded.
		/// </summary>
		private class DataSourceProxy : IList, ICollection, IEnumerable, INotifyCollectionChanged
		{
			public event NotifyCollectionChangedEventHandler CollectionChanged;

			private IList m_list = new object[0];
			public IList DataSource
			{
				get { return m_list; }
				set
				{
					if (m_list == value) return;
					if (m_list is INotifyCollectionChanged)
						((INotifyCollectionChanged)m_list).CollectionChanged -= DataSourceProxy_CollectionChanged;

					m_list = value ?? new object[0];
					if (m_list is INotifyCollectionChanged)
						((INotifyCollectionChanged)m_list).CollectionChanged += DataSourceProxy_CollectionChanged;
					CollectionChanged?.Invoke(this,
						new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
				}
			}

			public void Refresh()
			{
				CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			}

			private void DataSourceProxy_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
			{
				CollectionChanged?.Invoke(this, e);
			}

			public int Count { get { return m_list.Count; } }
			public bool IsSynchronized { get { return m_list.IsSynchronized; } }
			public object SyncRoot { get { return m_list.SyncRoot; } }
			public bool Contains(object value) => m_list.Contains(value);
			public int IndexOf(object value) => m_list.IndexOf(value);
			public void CopyTo(Array array, int index) => m_list.CopyTo(array, index);
			public IEnumerator GetEnumerator() => m_list.GetEnumerator();
			public int Add(object value) => throw new NotSupportedException();
			public void Insert(int index, object value) => throw new NotSupportedException();
			public void Remove(object value) => throw new NotSupportedException();
			public void RemoveAt(int index) => throw new NotSupportedException();
			public void Clear() => throw new NotSupportedException();
			public bool IsFixedSize { get { return m_list.IsFixedSize; } }
			public bool IsReadOnly { get { return true; } }
			public object this[int index] { get { return m_list[index]; } set { m_list[index] = value; } }
		}

		/// <summary>
		/// One group: its items plus the key text that the group header binds to through Display.
		/// </summary>
		private class GroupModel : List<object>
		{
			public string Display { get; set; }
		}
	}
}
