/*
 * Turns a UIModel into a window model and a tree of visual models. CreateSectionModel copies
 * window-level settings, gives each controller its own commands, and builds the main menu and
 * keyboard shortcuts; unless feature-controller resolve mode is on, it then builds the view and
 * any named sections. Building the view is recursive: CreateViewModel(UIModel) picks a multi-page
 * or a single layout, CreateLayoutViewModel picks a stack, wrap or grid, and each element becomes
 * a group or property view model. CreateGridLayoutModel packs explicit row and column positions
 * into a dense grid, adds unpositioned elements as full-width rows, and inserts rows or columns
 * for labels. RootModel is set by CreateSectionModel and read during grid label placement, so
 * CreateSectionModel must run first.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using FenraNix.UI.Design.ViewModels;
using FenraNix.UI.Design.Models;
using FenraNix.UI.Design.Controls;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Design.Views;
using FenraNix.Utils;

namespace FenraNix.UI.Design
{
    /// <summary>
    /// Every building step is a protected virtual method, so a subclass can replace one stage and
    /// keep the rest. Settings must be assigned before CreateSectionModel or CreateGridLayoutModel
    /// runs, because both read it without a null check.
    /// </summary>
    public class UIViewModelResolver
    {
        /// <summary>
        /// The base GetLabelPosition returns only Internal or External. FormGroup takes effect only
        /// when an override returns it; CreatePropertyViewModel then wraps the control in a
        /// UIFormGroupModel.
        /// </summary>
        public enum LabelPosition
        {
            FormGroup,
            Internal,
            External
        }

        /// <summary>
        /// Sort key for items that have no order or a negative one, so they come after every
        /// explicit order. GetOrderValue and FillMenu both use it.
        /// </summary>
        private const int MaxOrderValue = 1000000000;

        /// <summary>
        /// Set by CreateSectionModel. CreateGridLayoutModel reads its Layout.LabelsOnTop whenever
        /// labels are present, so it must not be null at that point.
        /// </summary>
        protected UIModel RootModel { get; set; }
        public UIViewModelResolverSettings Settings { get; set; }

        /// <summary>
        /// Throws ArgumentNullException on a null model before any other work, and stores the model
        /// as RootModel. It fills the window's logic, controllers, menu and shortcuts first. In
        /// feature-controller resolve mode it returns at that point; otherwise it goes on to build
        /// the view, window type and named sections.
        /// </summary>
        public virtual UIWindowModel CreateSectionModel(UIModel model)
        {
            this.RootModel = model ?? throw new ArgumentNullException(nameof(model));

            var section = new UIWindowModel
            {
                Icon = model.Icon,
                Caption = model.Caption,
                Style = model.Style,
                Class = model.Class
            };

            var logic = section.Logic;
            logic.StartupActiveMemberName = model.StartupActiveMemberName;
            logic.FocusedMember = model.FocusedMember;
            logic.InstanceMember = model.InstanceMember;
            logic.StateContainerMember = model.StateContainerMember;
            logic.PropagateStateContainer = model.PropagateStateContainer;
            logic.ReadAccess = model.ReadAccess;
            logic.WriteAccess = model.WriteAccess;
            logic.ReadOnlyMember = model.ReadOnlyMember;
            logic.ExperimentalFlags = model.ExperimentalFlags;

            // This is a working copy. Each menu element is removed once it is matched to a
            // controller, so later controllers never look at it again. model.MenuElements itself
            // is left unchanged.
            var menuElements = model.MenuElements.ToList();
            foreach (var x in model.DefaultFeatureControllerTypes)
                logic.DefaultFeatureControllerTypes.Add(x);
            foreach (var x in model.FeatureControllerMembers)
                logic.FeatureControllerMembers.Add(x);

            foreach (var modelController in model.Controllers)
            {
                var controller = new UIViewLogicController(modelController.Descriptor.ModelType)
                {
                    Events = modelController.Events,
                    Injections = modelController.Injections
                };

                // Walking backwards lets RemoveAt shrink the list without skipping the next
                // element. As a result, a controller's Items come out in the reverse of their
                // MenuElements order.
                for (var i = menuElements.Count - 1; i >= 0; i--)
                {
                    var menuElement = menuElements[i];
                    if (menuElement.Controller != modelController)
                        continue;

                    // Elements that carry a ContextMemberName still become controller commands,
                    // even though the main menu below excludes them.
                    var command = new UIViewLogicCommand(menuElement.Item, menuElement.Name, menuElement.FullName, menuElement.ContextMemberName);
                    controller.Items.Add(command);

                    menuElements.RemoveAt(i);
                }

                logic.Controllers.Add(controller);
            }

            // Filters the full model.MenuElements list, not the shrunken copy, so elements already
            // assigned to a controller can also appear in the main menu. An element qualifies only
            // if it is top-level, has a command, has a section other than None, has no context
            // member, and is not a command that needs custom arguments.
            var menuElementsToResolve = model.MenuElements
                .Where(x => x.ParentGroup == null && x.HasCommand && x.Section != UICommandSection.None && x.ContextMemberName == null && (!(x is UIElementCommand c) || !c.HasCustomArguments)).ToList();

            // When no element qualifies, section.Menu is left unset rather than given an empty
            // menu.
            if (menuElementsToResolve.Count > 0)
                section.Menu = this.CreateMenuModel(menuElementsToResolve);

            // Groups every element that has a shortcut by its key. A key used by exactly one
            // UIElementCommand binds straight to that command. A key shared by two elements, or
            // used by a single command group, opens a context menu built from those elements
            // instead.
            foreach (var group in model.MenuElements.Where(x => x.Shortcut != 0).GroupBy(x => x.Shortcut))
            {
                var commands = group.ToList();
                var shortcut = new UISectionShortcut { Shortcut = group.Key };

                if (commands.Count == 1 && commands[0] is UIElementCommand command)
                    shortcut.Command = command.Command;
                else
                    shortcut.Menu = this.CreateContextMenu(commands);

                section.Shortcuts.Add(shortcut);
            }

            // In this mode the result has no View, layout, window type or sections; only the
            // logic, menu and shortcuts are filled.
            if (Settings.IsFeatureControllerResolveMode)
                return section;

            var view = this.CreateViewModel(model);
            view.Style = model.Style;
            view.Class = model.Class;
            section.View = view;
            section.CustomViewSettings = model.CustomViewSettings;
            section.Layout = model.Layout;

            // WindowType is copied only for a full (non-partial) view and only when the model sets
            // one; otherwise it keeps its default.
            if (!Settings.PartialView && model.WindowType != null)
                section.WindowType = model.WindowType.Value;

            // Elements with a SectionName are grouped by that name, and each group gets its own
            // Auto layout (a stack or a grid). CreateViewModel leaves these elements out of the
            // main view, so each one appears only in its section.
            foreach (var sectionGroup in model.ViewElements.Where(x => !string.IsNullOrEmpty(x.SectionName)).GroupBy(x => x.SectionName))
            {
                var viewModel = this.CreateLayoutViewModel(sectionGroup.ToList(), UILayoutEngineType.Auto);
                section.Sections.Add(new UIViewSectionModel(sectionGroup.Key, viewModel));
            }

            return section;
        }
        /// <summary>
        /// Builds the root page from top-level elements that have a control and no section name. If
        /// there is one qualifying page-like group, its child groups become the pages. If a tabbed
        /// root layout applies, the root groups themselves become pages. Otherwise everything goes
        /// through CreateLayoutViewModel inside a content page.
        /// </summary>
        protected virtual UIVisualModel CreateViewModel(UIModel model)
        {
            if (model == null) throw new ArgumentNullException(nameof(model));

            var rootLayout = model.Layout.LayoutType;


            var rootGroups = model.ViewElements.Where(x => x.HasControl).Where(x => x.ParentGroup == null && string.IsNullOrEmpty(x.SectionName)).ToList();

            UIPageModel rootPage = null;
            // With exactly one root group, the root layout type is never checked. If that group
            // does not qualify, the code falls through to the plain content page. With zero root
            // groups and a tabbed root layout, the else branch below produces a multi-page with no
            // pages.
            if (rootGroups.Count == 1)
            {
                // Auto qualifies here, and CreateMultiPage maps Auto to Tabs. So an Auto group
                // whose children are all groups becomes tabs. All() is also true when the group
                // has no children with controls, which gives an empty multi-page.
                if (rootGroups[0] is UIPropertyGroup group && group.LayoutType.In(UILayoutEngineType.Auto, UILayoutEngineType.Tabs, UILayoutEngineType.NavigationTabs, UILayoutEngineType.Carousel, UILayoutEngineType.Workspace, UILayoutEngineType.Widgets) && group.ChildrenWithControls.All(x => x is UIPropertyGroup))
                {
                    var multiPage = this.CreateMultiPage(group.LayoutType, GetElementsInOrder(group.ChildrenWithControls).Cast<UIPropertyGroup>());
                    multiPage.ActivePageMember = group.ActiveGroupMember;
                    multiPage.Name = group.Name;
                    FillCommonProperties(multiPage, group);
                    rootPage = multiPage;
                }
            }
            else if (rootLayout.In(UILayoutEngineType.Tabs, UILayoutEngineType.NavigationTabs, UILayoutEngineType.Carousel, UILayoutEngineType.Workspace, UILayoutEngineType.Widgets))
            {
                var multiPage = this.CreateMultiPage(rootLayout, GetElementsInOrder(rootGroups));
                // This synthetic multi-page is given the fixed name "$Root". It gets no
                // ActivePageMember and no FillCommonProperties, because there is no single group
                // to take them from.
                multiPage.Name = "$Root";
                rootPage = multiPage;
            }


            if (rootPage == null)
            {
                var viewContent = CreateLayoutViewModel(rootGroups, rootLayout);
                rootPage = new UIContentPageModel { Content = viewContent };
            }

            return rootPage;
        }
        /// <summary>
        /// Creates one page per element, in the order given; callers pass elements already sorted
        /// by GetElementsInOrder. Any layout type without its own case, including Auto, becomes
        /// Tabs.
        /// </summary>
        private UIMultiPageModel CreateMultiPage(UILayoutEngineType type, IEnumerable<UIElementBase> groups)
        {
            var multiPage = new UIMultiPageModel
            {
                Type = type switch
                {
                    UILayoutEngineType.Tabs => UIMultiPageType.Tabs,
                    UILayoutEngineType.NavigationTabs => UIMultiPageType.NavigationTabs,
                    UILayoutEngineType.Carousel => UIMultiPageType.Carousel,
                    UILayoutEngineType.Workspace => UIMultiPageType.Workspace,
                    UILayoutEngineType.Widgets => UIMultiPageType.Widgets,
                    _ => UIMultiPageType.Tabs
                },
            };
            foreach (var g in groups)
                multiPage.Pages.Add(this.CreateTabPageModel(g));
            return multiPage;
        }
        /// <summary>
        /// Pages built here are always marked IsPartial. A group page lays out the group's children
        /// with the group's own layout type. Any other element is cast to UIProperty, which throws
        /// InvalidCastException if it is not one, and is shown on its own.
        /// </summary>
        protected virtual UIPageModel CreateTabPageModel(UIElementBase element)
        {
            if (element == null) throw new ArgumentNullException(nameof(element));

            var model = new UIContentPageModel
            {
                Name = element.Name,
                IsPartial = true,

                Icon = element.Icon,
                Title = element.Label?.Display,
            };

            UIProperty singleElementProperty;
            if (element is UIPropertyGroup g)
            {
                var elements = g.ChildrenWithControls.ToList();
                model.Content = this.CreateLayoutViewModel(elements, g.LayoutType);
                // The first child counts as the single property only if it is a UIProperty. It
                // matters only when the layout collapsed to a bare data control, which is the case
                // tested below.
                singleElementProperty = elements.FirstOrDefault() as UIProperty;
            }
            else
            {
                singleElementProperty = (UIProperty)element;
                model.Content = this.CreateViewModel(singleElementProperty);
            }

            // When the whole page is one data control, its label is hidden. data.Label is the same
            // label object CreatePropertyViewModel assigned from the element, so this also sets
            // the Show value that HasLabel checks first. A multiline string control is also made
            // not to auto-size, so it can take the page's height.
            if (model.Content is UIDataControlModel data)
            {
                if (data.Label != null)
                    data.Label.Show = false;

                if (singleElementProperty?.Control is StringControlSettings tc && tc.IsMultiline)
                    model.Content.AutoSize = false;
            }

            FillCommonProperties(model, element);
            return model;
        }

        /// <summary>
        /// A single property with no label, whose control CanUseWithoutLayout, skips the layout
        /// container and is returned directly. Explicit layout types map to grid, stack or wrap.
        /// Auto and every other type fall through to the heuristic at the end.
        /// </summary>
        protected virtual UIViewModel CreateLayoutViewModel(IList<UIElementBase> elements, UILayoutEngineType layoutType)
        {
            if (elements == null) throw new ArgumentNullException(nameof(elements));

            if (elements.Count == 1 && elements[0] is UIProperty p && !HasLabel(p) && p.Control.CanUseWithoutLayout())
                return CreateViewModel(elements[0]);

            switch (layoutType)
            {
                case UILayoutEngineType.Grid:
                case UILayoutEngineType.GridContainers:
                    var grid = CreateGridLayoutModel(elements);
                    // The type check is needed because CreateGridLayoutModel is virtual, and an
                    // override may return something other than a UIGridLayoutModel. In that case
                    // UseContainers is not set.
                    if (grid is UIGridLayoutModel g)
                        g.UseContainers = layoutType == UILayoutEngineType.GridContainers;
                    return grid;
                case UILayoutEngineType.Stack:
                    return this.CreateStackLayoutModel(elements);
                case UILayoutEngineType.WrapHorizontal:
                    return this.CreateWrapLayoutModel(elements, UIWrapDirection.Horizontal);
                case UILayoutEngineType.WrapVertical:
                    return this.CreateWrapLayoutModel(elements, UIWrapDirection.Vertical);
                case UILayoutEngineType.WrapBoth:
                    return this.CreateWrapLayoutModel(elements, UIWrapDirection.Both);
            }

            // Uses a stack only when every element passes CanUseStackLayout; one element needing a
            // column or an external label switches the whole set to a grid. An empty list passes
            // All() and gives an empty stack.
            return elements.All(this.CanUseStackLayout) ? this.CreateStackLayoutModel(elements) : this.CreateGridLayoutModel(elements);
        }
        /// <summary>
        /// Children are created in GetElementsInOrder order, with no positions; the same holds for
        /// the wrap layout below.
        /// </summary>
        protected virtual UIViewModel CreateStackLayoutModel(IList<UIElementBase> elements)
        {
            var stack = new UIStackLayoutModel();
            foreach (var element in this.GetElementsInOrder(elements))
                stack.Children.Add(this.CreateViewModel(element));
            return stack;
        }
        protected virtual UIViewModel CreateWrapLayoutModel(IList<UIElementBase> elements, UIWrapDirection direction)
        {
            var wrap = new UIWrapLayoutModel { Direction = direction };

            foreach (var element in this.GetElementsInOrder(elements))
                wrap.Children.Add(this.CreateViewModel(element));

            return wrap;
        }
        /// <summary>
        /// Works in four passes. First it splits elements into those kept at their explicit cell
        /// and those appended as rows. Then it packs sparse row numbers into consecutive rows, and
        /// column numbers likewise, adding size definitions as it goes. It appends the remaining
        /// elements as full-width rows. Finally it inserts Auto rows or columns for external labels
        /// and renumbers every child to fit.
        /// </summary>
        protected virtual UIViewModel CreateGridLayoutModel(IList<UIElementBase> elements)
        {
            var grid = new UIGridLayoutModel();
            
            // Holds elements placed at their declared cell. notIntersectedElements holds elements
            // with no row or column, or ones whose cell overlaps an element already placed here.
            var intersectedElements = new List<Tuple<UIElementBase, UIGridLayoutModel.Child>>();
            var notIntersectedElements = new List<Tuple<UIElementBase, UIGridLayoutModel.Child>>();

            // Init
            foreach (var element in this.GetElementsInOrder(elements))
            {
                var viewModel = new UIGridLayoutModel.Child(this.CreateViewModel(element));

                if (element.Layout?.HasRowOrColumn ?? false)
                {
                    // Negative row and column values are clamped to 0. Spans are copied as given,
                    // and the packing passes adjust them later.
                    viewModel.Row = Math.Max(0, element.Layout.Row);
                    viewModel.Column = Math.Max(0, element.Layout.Column);
                    viewModel.RowSpan = element.Layout.RowSpan;
                    viewModel.ColumnSpan = element.Layout.ColumnSpan;
                }

                // Elements are checked in display order, so the first one claiming a cell keeps
                // it. For example, a second element also at row 0, column 0 that IntersectsWith
                // reports as overlapping is moved to an appended full-width row.
                if (element.Layout?.HasRowOrColumn != true || intersectedElements.Any(x => x.Item2.IntersectsWith(viewModel)))
                    notIntersectedElements.Add(Tuple.Create(element, viewModel));
                else
                    intersectedElements.Add(Tuple.Create(element, viewModel));
            }

            // Rows
            var currentRow = 0;
            var elementsOrderedByRow = intersectedElements.OrderBy(x => x.Item2.Row).ThenBy(x => x.Item2.Column).ToList();
            // True when there are no positioned elements, so no closing Auto row is added later.
            // Inside the loop it also means the current row already has a definition, which stops
            // a second one being added for the same row.
            var noRows = elementsOrderedByRow.Count == 0;
            var currentGroupRow = 0;
            for (var i = 0; i < elementsOrderedByRow.Count; i++)
            {
                var item = elementsOrderedByRow[i];
                var child = item.Item2;

                // A new original row number starts a new packed row. The previous row is closed
                // with Auto unless it already got a sized definition.
                if (child.Row > currentGroupRow)
                {
                    if (!noRows && i > 0)
                        grid.RowDefinitions.Add(GridLength.Auto);

                    // gap is the number of original rows skipped over. For example, with elements
                    // at rows 0 and 3, at the row-3 element currentRow goes from 0 to 1 and gap is
                    // 3−0−1=2. An earlier element at row 0 with span 4 reaches past row 1, so its
                    // span drops to max(1, 4−2)=2.
                    var gap = child.Row - currentRow - (i == 0 ? 0 : 1);
                    currentRow += i == 0 ? 0 : 1;
                    currentGroupRow = child.Row;
                    noRows = false;
                    child.Row = currentRow;

                    if (gap > 0)
                    {
                        for (var j = i - 1; j >= 0; j--)
                        {
                            if (elementsOrderedByRow[j].Item2.Row + elementsOrderedByRow[j].Item2.RowSpan > currentRow)
                                elementsOrderedByRow[j].Item2.RowSpan = Math.Max(1, elementsOrderedByRow[j].Item2.RowSpan - gap);
                        }
                    }
                }
                else if (child.Row > currentRow)
                    child.Row = currentRow;

                // Only the first element in a row that either has a non-Auto RowSizeMode or does
                // not auto-size with RowSpan 1 decides the row's definition. After that, noRows
                // blocks any further definition for this row.
                if (!noRows)
                {
                    if (item.Item1.Layout != null && item.Item1.Layout.RowSizeMode != SizeMode.Auto)
                    {
                        // Content maps to Auto, Minimum to a pixel height of RowSize (120 gives
                        // 120 pixels), and any other non-Auto mode to a star weighted by RowSize
                        // truncated to an int.
                        var rowHeight = item.Item1.Layout.RowSizeMode == SizeMode.Content ? GridLength.Auto : new GridLength(item.Item1.Layout.RowSizeMode == SizeMode.Minimum ? GridUnitType.Pixel : GridUnitType.Star, (int)item.Item1.Layout.RowSize);
                        grid.RowDefinitions.Add(rowHeight);
                        noRows = true;
                    }
                    else if (!child.Content.AutoSize && child.RowSpan == 1)
                    {
                        grid.RowDefinitions.Add(GridLength.Star);
                        noRows = true;
                    }
                }
            }

            // Closes the last packed row with Auto if nothing in it was sized.
            if (!noRows)
                grid.RowDefinitions.Add(GridLength.Auto);

            // Clips spans that run past the last packed row. For example, with currentRow 1, a
            // child at row 1 with span 3 is cut to span 1.
            foreach (var item in elementsOrderedByRow)
            {
                if (item.Item2.Row + item.Item2.RowSpan - 1 > currentRow)
                    item.Item2.RowSpan = currentRow - item.Item2.Row + 1;
            }

            // Columns
            var currentColumn = 0;
            // Mirrors the row pass, with three differences. The default definition is Star instead
            // of Auto. noColumns starts false, so at least one column definition always exists
            // afterwards, even with no positioned elements. Non-auto-sizing content does not force
            // a Star column.
            var elementsOrderedByColumn = intersectedElements.OrderBy(x => x.Item2.Column).ThenBy(x => x.Item2.Row).ToList();
            var noColumns = false;
            var currentGroupColumn = 0;
            for (var i = 0; i < elementsOrderedByColumn.Count; i++)
            {
                var item = elementsOrderedByColumn[i];
                var child = item.Item2;

                if (child.Column > currentGroupColumn)
                {
                    if (!noColumns && i > 0)
                        grid.ColumnDefinitions.Add(GridLength.Star);

                    var gap = child.Column - currentColumn - (i == 0 ? 0 : 1);
                    currentColumn += i == 0 ? 0 : 1;
                    currentGroupColumn = child.Column;
                    noColumns = false;
                    child.Column = currentColumn;

                    if (gap > 0)
                    {
                        for (var j = i - 1; j >= 0; j--)
                        {
                            if (elementsOrderedByColumn[j].Item2.Column + elementsOrderedByColumn[j].Item2.ColumnSpan > currentColumn)
                                elementsOrderedByColumn[j].Item2.ColumnSpan = Math.Max(1, elementsOrderedByColumn[j].Item2.ColumnSpan - gap);
                        }
                    }
                }
                else if (child.Column > currentColumn)
                    child.Column = currentColumn;

                // A column is sized explicitly when its mode is not Auto, or when ColumnSize
                // differs from 1. Unlike RowSize, ColumnSize is passed without an int cast.
                if (!noColumns && item.Item1.Layout != null && (item.Item1.Layout.ColumnSizeMode != SizeMode.Auto || item.Item1.Layout.ColumnSize != 1))
                {
                    var rowHeight = item.Item1.Layout.ColumnSizeMode == SizeMode.Content ? GridLength.Auto : new GridLength(item.Item1.Layout.ColumnSizeMode == SizeMode.Minimum ? GridUnitType.Pixel : GridUnitType.Star, item.Item1.Layout.ColumnSize);
                    grid.ColumnDefinitions.Add(rowHeight);
                    noColumns = true;
                }
            }

            if (!noColumns)
                grid.ColumnDefinitions.Add(GridLength.Star);

            foreach (var item in elementsOrderedByColumn)
            {
                if (item.Item2.Column + item.Item2.ColumnSpan - 1 > currentColumn)
                    item.Item2.ColumnSpan = currentColumn - item.Item2.Column + 1;
            }

            // With no row definitions, currentRow is lowered to −1 so the first appended element
            // lands on row 0 through the pre-increment below.
            if (grid.RowDefinitions.Count == 0) currentRow--;

            // Auto size elements
            for (var i = 0; i < notIntersectedElements.Count; i++)
            {
                var element = notIntersectedElements[i];
                // Each appended element gets its own new row, spans every packed column
                // (currentColumn + 1), and gets an Auto row if its content auto-sizes or a Star
                // row otherwise.
                element.Item2.Row = ++currentRow;
                element.Item2.Column = 0;
                element.Item2.RowSpan = 1;
                element.Item2.ColumnSpan = currentColumn + 1;

                // Moving the element into intersectedElements means the label pass and the final
                // child list include it.
                intersectedElements.Add(element);

                grid.RowDefinitions.Add(element.Item2.Content.AutoSize ? GridLength.Auto : GridLength.Star);
            }

            // Add labels
            if (!Settings.NoLabels && intersectedElements.Any(x => x.Item1 is UIProperty && x.Item1.Label?.Display != null))
            {
                // Label slots are inserted only where a property HasLabel with an External
                // position. The outer check only needs some property with label text, so it can
                // pass without any slot being inserted. labelOnTop picks whether those slots are
                // rows above the controls or columns to their left.
                var labelOnTop = this.RootModel.Layout.LabelsOnTop;
                var length = labelOnTop ? grid.RowDefinitions.Count : grid.ColumnDefinitions.Count;
                // Maps each old row or column index to its index after label slots are inserted.
                var proceededIndexes = Enumerable.Range(0, length).ToArray();
                var containLabels = Enumerable.Repeat(false, length).ToArray();

                // Goes from the last index to the first, so Insert(i) never moves an index not yet
                // visited, and each insertion adds one to every mapped index from i upward. For
                // example, with two columns that both contain labels, the map becomes [0,2] and
                // then [1,3]. The columns end up as Auto, col0, Auto, col1.
                for (var i = length - 1; i >= 0; i--)
                {
                    var c = i;
                    // Only the child's starting row or column counts; a control that spans into an
                    // index does not give that index a label slot.
                    containLabels[i] = intersectedElements.Any(x => (labelOnTop ? x.Item2.Row : x.Item2.Column) == c && x.Item1 is UIProperty p && this.HasLabel(p) && this.GetLabelPosition(p) == LabelPosition.External);
                    if (!containLabels[i])
                        continue;

                    for (var j = i; j < proceededIndexes.Length; j++)
                        proceededIndexes[j]++;

                    if (labelOnTop)
                        grid.RowDefinitions.Insert(i, GridLength.Auto);
                    else
                        grid.ColumnDefinitions.Insert(i, GridLength.Auto);
                }

                foreach (var tuple in intersectedElements)
                {
                    var child = tuple.Item2;
                    var property = tuple.Item1 as UIProperty;

                    var label = property != null && this.HasLabel(property) && this.GetLabelPosition(property) == LabelPosition.External ? 
                        new UILabelModel
                        {
                            RelatedProperty = property.Descriptor.BindingDescriptor,
                            Text = property.Label.Display,
                            TextFormat = property.Label.DisplayFormat,
                            Link = property.Label.Link,
                            ReadAccess = property.ReadAccess,
                            Style = property.Label.Style
                        } : null;

                    if (label != null)
                    {
                        var labelChild = new UIGridLayoutModel.Child(label);

                        if (labelOnTop)
                        {
                            // The label goes in the inserted slot directly before the control's
                            // new position, in the same column (or row) as the control.
                            labelChild.Row = proceededIndexes[child.Row] - 1;
                            labelChild.Column = child.Column;
                        }
                        else
                        {
                            labelChild.Row = child.Row;
                            labelChild.Column = proceededIndexes[child.Column] - 1;
                        }
                        if (tuple.Item2.Content is UIDataControlModel data)
                            data.SetMetadata("Label", null);

                        grid.Children.Add(labelChild);
                    }

                    var span = labelOnTop ? child.RowSpan : child.ColumnSpan;
                    // This is the new span once label slots are inserted. An unlabelled child
                    // whose starting index got a slot moves back one to cover that slot, so it
                    // counts 2. Each further index it spans adds 2 if that index has a slot, else
                    // 1. For example, an unlabelled child at row 0 with span 2, where both rows
                    // have slots and the map is [1,3], gets span 2+2=4 and starts at row 1−1=0.
                    var spanReminder = label == null && containLabels[labelOnTop ? child.Row : child.Column] ? 2 : 1;

                    for (var j = 1; j < span; j++)
                        spanReminder += containLabels[labelOnTop ? child.Row + j : child.Column + j] ? 2 : 1;

                    if (labelOnTop)
                    {
                        child.Row = proceededIndexes[child.Row] - (label == null && containLabels[child.Row] ? 1 : 0);
                        child.RowSpan = spanReminder;
                        // A child now spanning several rows fills them vertically, unless its
                        // content already sets a vertical option.
                        if (spanReminder > 1 && !child.Content.VerticalOptions.HasValue)
                            child.Content.VerticalOptions = UILayoutAlignmentOption.Fill;
                    }
                    else
                    {
                        child.Column = proceededIndexes[child.Column] - (label == null && containLabels[child.Column] ? 1 : 0);
                        child.ColumnSpan = spanReminder;
                    }

                    grid.Children.Add(tuple.Item2);
                }
            }
            else
            {
                // Without label slots, children keep their packed positions unchanged.
                foreach (var tuple in intersectedElements)
                    grid.Children.Add(tuple.Item2);
            }

            return grid;
        }

        /// <summary>
        /// Properties go to CreatePropertyViewModel. Anything else is cast to UIPropertyGroup,
        /// which throws InvalidCastException if it is neither. Collection properties may then get
        /// one more wrapper.
        /// </summary>
        protected UIViewModel CreateViewModel(UIElementBase element)
        {
            var viewModel = element is UIProperty p ? this.CreatePropertyViewModel(p) : this.CreateGroupViewModel((UIPropertyGroup)element);

            // The && conditions bind before ||. A list or tree shown as a tree master-detail is
            // wrapped first, so it never also gets the filter wrapper below.
            if ((element as UIProperty)?.Control is ListControlSettings lcs && lcs.ViewType == UIListViewType.TreeAsMasterDetail ||
                (element as UIProperty)?.Control is TreeControlSettings tcs && tcs.ViewType == UIListViewType.TreeAsMasterDetail)
            {
                // CollectionMemberModel is the view model itself when it is a data control.
                // Otherwise it is the first UIDataControlModel that Recursive yields from the view
                // model's children; if the view model is neither, the IUIVisualModelTree cast
                // throws. Sizing and access are copied, so the wrapper fits its parent layout like
                // the inner model would.
                return new UICollectionMasterDetailViewModel
                {
                    Content = viewModel,
                    CollectionMemberModel = viewModel as UIDataControlModel ?? ((IUIVisualModelTree)viewModel).GetChildren().Recursive(x => (x as IUIVisualModelTree)?.GetChildren()).OfType<UIDataControlModel>().FirstOrDefault(),
                    CollectionSettings = (CollectionControlSettings)((UIProperty)element).Control,
                    AutoSize = viewModel.AutoSize,
                    Height = viewModel.Height,
                    ReadAccess = viewModel.ReadAccess,
                    WriteAccess = viewModel.WriteAccess,
                    VerticalOptions = viewModel.VerticalOptions,
                    HorizontalOptions = viewModel.HorizontalOptions
                };
            }
            else if ((element as UIProperty)?.Control is CollectionControlSettings code && code.FilterViewProperty != null)
            {
                // Wraps a collection that has a FilterViewProperty, copying sizing and access from
                // the inner model, just as the master-detail case does.
                return new UICollectionWithFiltersViewModel
                {
                    FilterViewProperty = code.FilterViewProperty,
                    Content = viewModel,
                    AutoSize = viewModel.AutoSize,
                    Height = viewModel.Height,
                    ReadAccess = viewModel.ReadAccess,
                    WriteAccess = viewModel.WriteAccess,
                    VerticalOptions = viewModel.VerticalOptions,
                    HorizontalOptions = viewModel.HorizontalOptions
                };
            }

            return viewModel;
        }
        /// <summary>
        /// A group whose layout can be paged and whose children are all groups becomes a partial
        /// multi-page inside a UIPageViewModel. FillCommonProperties is applied to the inner
        /// multi-page, not to that wrapper. Every other group becomes a UIGroupViewModel laid out
        /// by its own layout type.
        /// </summary>
        protected virtual UIViewModel CreateGroupViewModel(UIPropertyGroup element)
        {
            if (element == null) throw new ArgumentNullException(nameof(element));

            if (element.LayoutType.In(UILayoutEngineType.Auto, UILayoutEngineType.Tabs, UILayoutEngineType.NavigationTabs, UILayoutEngineType.Carousel, UILayoutEngineType.Workspace, UILayoutEngineType.Widgets) && element.ChildrenWithControls.All(x => x is UIPropertyGroup))
            {
                var multiPage = this.CreateMultiPage(element.LayoutType, GetElementsInOrder(element.ChildrenWithControls).Cast<UIPropertyGroup>());
                multiPage.ActivePageMember = element.ActiveGroupMember;
                multiPage.IsPartial = true;
                multiPage.Name = element.Name;
                var contentPage = new UIPageViewModel() { Page = multiPage };
                FillCommonProperties(multiPage, element);
                return contentPage;
            }

            var result = new UIGroupViewModel
            {
                Icon = element.Icon,
                Label = element.Label,
                Content = this.CreateLayoutViewModel(element.ChildrenWithControls.ToList(), element.LayoutType),
            };
            // The group's commands become a context menu on the group view; a group with no
            // commands gets none.
            if (element.Commands.Count > 0)
                result.ContextMenu = this.CreateContextMenu(element.Commands);

            FillCommonProperties(result, element);
            return result;
        }
        /// <summary>
        /// Builds the data control, decides whether it auto-sizes, and may place a toolbar above it
        /// or beside it. It then applies the label by position and may wrap the result in a scroll
        /// view. control always stays the inner data control, even when viewModel becomes an outer
        /// wrapper.
        /// </summary>
        protected virtual UIViewModel CreatePropertyViewModel(UIProperty element)
        {
            if (element == null) throw new ArgumentNullException(nameof(element));

            var control = new UIDataControlModel
            {
                Property = element.Descriptor.BindingDescriptor,
                ControlSettings = element.Control,
                KeyboardEnterBehavior = element.KeyboardEnterBehavior,
                Style = element.Style,
                Class = element.Class
            };

            // True for full-view controls, for custom controls whose type's template attribute
            // defaults to vertical fill, and for custom controls with a Fill row mode. It decides
            // whether the toolbar sits above the control or beside it.
            var isListFullView = element.Control.IsFullViewControl() || (element.Control is CustomControlSettings && Attribute.GetCustomAttribute(element.Type, typeof(UIViewTemplateAttribute)) is UIViewTemplateAttribute a && a.GetVerticalFillDefault() == true) || (element.Control is CustomControlSettings && ((element.Layout?.RowSizeMode == SizeMode.Fill)));
            // Controls with their own toolbar or full-height content never auto-size.
            var hasToolbar = element.Control is WorkspaceControlSettings || element.Control is MultiWorkspaceControlSettings || element.Control is TabbedViewControlSettings || element.Control is NavBarControlSettings || ((element.Control is ViewControlSettings || element.Control is CustomControlSettings) && Attribute.GetCustomAttribute(element.Type, typeof(UIViewTemplateAttribute)) is UIViewTemplateAttribute tt && tt.GetVerticalFillDefault() == true);

            if (hasToolbar)
                control.AutoSize = false;
            else if (element.Layout != null && element.Layout.RowSizeMode == SizeMode.Fill)
                control.AutoSize = false;
            else
                control.AutoSize = (element.Layout != null && element.Layout.RowSizeMode != SizeMode.Fill && element.Layout.RowSizeMode != SizeMode.Auto) ||
                                   !(element.Control is ListControlSettings || element.Control is TreeControlSettings || element.Control is WebControlSettings || element.Control is StringControlSettings s && s.IsMultiline && s.MinimumLineCount > 15) && (element.Layout == null || element.Layout.RowSizeMode != SizeMode.Content);

            if (element.Layout != null && element.Layout.RowSizeMode == SizeMode.Minimum)
            {
                // A RowSize of 1 or less gives Height 0.
                control.Height = element.Layout.RowSize > 1 ? element.Layout.RowSize : 0;
            }

            UIViewModel viewModel = control;

            if (element.Commands.Count > 0)
            {
                // Top toolbar
                var topCommands = element.Commands.Where(x => (x.Section & UICommandSection.Toolbar) != 0).ToList();
                // Full-view controls get the toolbar stretched in an Auto row above, with up to 6
                // items. Other controls get it in an Auto column to the right, with up to 2 items.
                if (topCommands.Count > 0)
                {
                    var topToolbarModel = new UIToolboxModel { Menu = CreateContextMenu(topCommands) };

                    if (isListFullView)
                    {
                        topToolbarModel.HorizontalOptions = UILayoutAlignmentOption.Fill;
                        topToolbarModel.MaximumItems = 6;

                        var grid = new UIGridLayoutModel();
                        grid.ColumnDefinitions.Add(GridLength.Star);
                        grid.RowDefinitions.Add(GridLength.Auto);
                        // The control's row is Star when it does not auto-size, so it takes the
                        // remaining height under the toolbar.
                        grid.RowDefinitions.Add(control.AutoSize ? GridLength.Auto : GridLength.Star);
                        grid.Children.Add(new UIGridLayoutModel.Child(topToolbarModel, 0, 0));
                        grid.Children.Add(new UIGridLayoutModel.Child(control, 1, 0));
                        viewModel = grid;
                    }
                    else
                    {
                        topToolbarModel.MaximumItems = 2;

                        var grid = new UIGridLayoutModel();
                        grid.ColumnDefinitions.Add(GridLength.Star);
                        grid.ColumnDefinitions.Add(GridLength.Auto);
                        grid.RowDefinitions.Add(GridLength.Auto); 
                        grid.Children.Add(new UIGridLayoutModel.Child(control, 0, 0));
                        grid.Children.Add(new UIGridLayoutModel.Child(topToolbarModel, 0, 1));
                        viewModel = grid;
                    }
                }

                // Node toolbar
                var nodeCommands = element.Commands.Where(x => (x.Section & UICommandSection.Node) != 0).ToList();
                // Node commands become the collection's per-item menu even when there are no
                // toolbar commands. They are set on the same settings object that the control
                // holds as ControlSettings.
                if (element.Control is CollectionControlSettings vs && nodeCommands.Count > 0)
                    vs.ItemMenu = this.CreateContextMenu(nodeCommands);
            }

            // FormGroup wraps whatever viewModel is by now, including any toolbar grid. Internal
            // puts the label on the control only when HasLabel is true. External always puts icon,
            // label and description on the control, and CreateGridLayoutModel separately adds the
            // visible label.
            switch (GetLabelPosition(element))
            {
                case LabelPosition.FormGroup:
                    if (this.HasLabel(element))
                    {
                        viewModel = new UIFormGroupModel()
                        {
                            Label = new UILabelModel
                            {
                                RelatedProperty = element.Descriptor.BindingDescriptor,
                                Text = element.Label.Display,
                                TextFormat = element.Label.DisplayFormat,
                                Link = element.Label.Link,
                                AutoSize = false,
                                Style = element.Label.Style
                            },
                            Content = viewModel,

                            ReadAccess = element.ReadAccess,
                            AutoSize = viewModel.AutoSize,
                            Height = viewModel.Height,
                            HorizontalOptions = viewModel.HorizontalOptions,
                            VerticalOptions = viewModel.VerticalOptions
                        };
                    }
                    break;

                case LabelPosition.Internal:
                    if (this.HasLabel(element))
                    {
                        control.Icon = element.Icon;
                        control.Label = element.Label;
                        control.Description = element.Description;
                    }
                    break;
                case LabelPosition.External:
                    control.Icon = element.Icon;
                    control.Label = element.Label;
                    control.Description = element.Description;
                    break;
            }

            // Only the inner control receives the element's layout options and write access. An
            // outer wrapper gets only ReadAccess here, plus whatever it copied when it was
            // created.
            FillCommonProperties(control, element);
            viewModel.ReadAccess = control.ReadAccess;

            // The scroll wrapper never auto-sizes, and it takes ReadAccess straight from the
            // element.
            if (element.WrapInScroll)
            {
                return new UIScrollViewModel
                {
                    Content = viewModel,
                    AutoSize = false,
                    VerticalOptions = viewModel.VerticalOptions,
                    HorizontalOptions = viewModel.HorizontalOptions,
                    ReadAccess = element.ReadAccess
                };
            }

            return viewModel;
        }

        /// <summary>
        /// Alignment is copied only when the element has a Layout; read and write access are always
        /// copied.
        /// </summary>
        private static void FillCommonProperties(UIVisualModel model, UIElementBase element)
        {
            if (element.Layout != null)
            {
                model.HorizontalOptions = element.Layout.HorizontalOptions;
                model.VerticalOptions = element.Layout.VerticalOptions;
            }

            model.ReadAccess = element.ReadAccess;
            model.WriteAccess = element.WriteAccess;
        }
        /// <summary>
        /// Sorts by row, then column, then order, with a missing or negative value counting as
        /// MaxOrderValue so it comes last. Groups come before properties, because false sorts
        /// before true. The last key is the label's display text, or the Name when there is no
        /// label or display. For example, an element at row 0 comes before one with no layout.
        /// </summary>
        protected virtual IEnumerable<UIElementBase> GetElementsInOrder(IEnumerable<UIElementBase> groups)
        {
            return groups.OrderBy(x => GetOrderValue(x.Layout?.Row))
              .ThenBy(x => GetOrderValue(x.Layout?.Column))
              .ThenBy(x => GetOrderValue(x.Layout?.Order))
              .ThenBy(x => x is UIProperty).ThenBy(x =>
              {
                  var a = x.Label;
                  return (a == null ? null : a.Display == null ? null : a.Display.Text.ToString()) ?? x.Name;
              });
        }
        /// <summary>
        /// Returns false when there is no control or the property declares no label. An explicit
        /// Show value wins next. Then, for view and custom controls, a HasLabel default from the
        /// type's UIViewTemplateAttribute applies if it is set. Otherwise the control's own default
        /// decides.
        /// </summary>
        protected virtual bool HasLabel(UIProperty property)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));

            if (property.Control == null || !property.HasLabel)
                return false;

            if (property.Label.Show != null)
                return property.Label.Show.Value;

            var c = property.Control;
            if ((c is ViewControlSettings || c is CustomControlSettings) && Attribute.GetCustomAttribute(property.Type, typeof(UIViewTemplateAttribute)) is UIViewTemplateAttribute a && a.GetHasLabelDefault() is var hasLabel && hasLabel != null)
                return hasLabel.Value;

            return property.Control.HasLabel();
        }
        /// <summary>
        /// Boolean and button controls carry their label inside themselves. Every other control,
        /// including a null one, gets an External label.
        /// </summary>
        protected virtual LabelPosition GetLabelPosition(UIProperty property)
        {
            if (property == null)
                throw new ArgumentNullException(nameof(property));

            var control = property.Control;
            return control is BooleanControlSettings || control is ButtonControlSettings ? LabelPosition.Internal : LabelPosition.External;
        }

        /// <summary>
        /// A command is listed once in each section that GetSections yields for it, and commands
        /// with the None section are dropped. Section groups keep the order in which each section
        /// first appears, and FillMenu orders the items inside each one.
        /// </summary>
        protected virtual UIMenuModel CreateMenuModel(IEnumerable<UIElementCommandBase> items)
        {
            var model = new UIMenuModel();

            var sections = items
                .SelectMany(x => GetSections(x.Section).Select(y => new { command = x, section = y }))
                .Where(x => x.section != UICommandSection.None)
                .GroupBy(x => x.section);


            foreach (var sectionGroup in sections)
            {
                var sm = new UIMenuSectionModel(sectionGroup.Key);
                FillMenu(sm.Items, sectionGroup.Select(x => x.command));
                model.Sections.Add(sm);
            }

            return model;
        }
        protected virtual UIContextMenuModel CreateContextMenu(IEnumerable<UIElementCommandBase> items)
        {
            var model = new UIContextMenuModel();
            FillMenu(model.Items, items);
            return model;
        }

        /// <summary>
        /// Fills nested groups with an explicit stack instead of recursion. A group's children are
        /// pushed together with the group's own Items list, so they are added there after the
        /// current level finishes, which gives the same tree as a recursive fill.
        /// </summary>
        private static void FillMenu(IList<UIMenuItemModel> container, IEnumerable<UIElementCommandBase> items)
        {
            var stack = new Stack<(IList<UIMenuItemModel> parent, IEnumerable<UIElementCommandBase> items)>();
            stack.Push((container, items));

            while (stack.Count > 0)
            {
                var t = stack.Pop();
                var parent = t.parent;
                var currents = t.items;

                // Each subgroup is ranked by the smallest Order among its items; a null subgroup
                // shares the empty-string key. Items are sorted primary first, then by their
                // subgroup's rank, then by their own order, with negative orders last.
                var subgroupsOrder = currents.GroupBy(x => x.Subgroup ?? string.Empty).ToDictionary(x => x.Key, x => x.Min(y => y.Order));
                var orderedItems = currents.OrderByDescending(x => x.IsPrimary).ThenBy(x => subgroupsOrder[x.Subgroup ?? string.Empty]).ThenBy(x => x.Order >= 0 ? x.Order : MaxOrderValue);

                var order = -1;
                foreach (var x in orderedItems)
                {
                    // Numbers rise strictly and are never below the item's own Order. For example,
                    // sorted orders 2, 2, −1 become 2, 3, 4. Items skipped by the default case
                    // still use up a number.
                    order = Math.Max(order + 1, x.Order);

                    UIMenuItemModel viewModel;
                    switch (x)
                    {
                        case UIElementCommand command:
                            viewModel = new UIMenuButtonModel
                            {
                                Command = command.Command,
                                Shortcut = command.Shortcut != UIKey.None ? UIKeyHelper.ToString(command.Shortcut) : null,
                                IsPrimary = command.IsPrimary,
                                Order = order
                            };
                            break;
                        case UIElementCommandGroup group:
                            viewModel = new UIMenuGroupModel
                            {
                                Group = group.Group,
                                IsPrimary = group.IsPrimary,
                                Order = order
                            };
                            // The group's children are filled later into this new group's Items,
                            // using the same ordering rules.
                            stack.Push((((UIMenuGroupModel)viewModel).Items, group.Items));
                            break;
                        default:
                            continue;
                    }

                    viewModel.Subgroup = x.Subgroup;
                    parent.Add(viewModel);
                }
            }
        }
        /// <summary>
        /// For example, null or −3 both give MaxOrderValue, while 4 stays 4.
        /// </summary>
        internal static int GetOrderValue(int? x) => x.HasValue && x.Value >= 0 ? x.Value : MaxOrderValue;

        /// <summary>
        /// An element can stack only if it is not in a column after the first, its row mode is not
        /// Fill, and it is a group or a property without a visible External label. Any element that
        /// is neither a group nor a property fails the UIProperty cast.
        /// </summary>
        private bool CanUseStackLayout(UIElementBase x) => !(x.Layout?.Column > 0) && x.Layout?.RowSizeMode != SizeMode.Fill && (x is UIPropertyGroup || !this.HasLabel((UIProperty)x) || this.GetLabelPosition((UIProperty)x) != LabelPosition.External);


        /// <summary>
        /// Breaks a section value into one value per set bit, lowest bit first, after the System
        /// flag is removed. A value with bits 1 and 4 set yields 1, then 4. A command marked only
        /// System comes out as Optional.
        /// </summary>
        internal static IEnumerable<UICommandSection> GetSections(UICommandSection section)
        {
            section &= ~UICommandSection.System;

            if (section == 0)
            {
                yield return UICommandSection.Optional;
                yield break;
            }
            if (section == UICommandSection.None)
            {
                yield return UICommandSection.None;
                yield break;
            }
            // A value that is negative as an int yields no sections, because the loop needs i > 0.
            for (int i = (int)section, bit = 0; i > 0; i >>= 1, bit++)
            {
                if ((i & 1) == 1)
                    yield return (UICommandSection)(1 << bit);
            }
        }
    }
}
