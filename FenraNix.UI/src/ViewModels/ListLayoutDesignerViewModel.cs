/*
 * Holds the editable state of a list layout: an ordered list of columns, an ordered list of
 * conditional format rules, and flags for the find panel, group-by panel, footers and group
 * collapsing. Toolbar commands add, reorder and remove entries in each list, and each reorder or
 * remove command is paired with a Can* guard on the focused item. The column add commands open the
 * owner's column-selection dialog with a callback. LoadLayout rebuilds both lists from a
 * ListLayoutModel and SaveLayout writes them back, with columns handled before formats because
 * format rules find their column by FullPath. Validate checks every column and every format rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components.States;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Platform.Resources;
using FenraNix.Utils;

namespace FenraNix.UI.ViewModels
{
    [UIWindowLayout(LayoutType = UILayoutEngineType.TabView)]
    internal class ListLayoutDesignerViewModel : DataSourceViewDesignerComponentViewModel
    {
        /// <summary>
        /// Focus fields; the getters fall back to the first list entry when nothing was set and
        /// stay null while the list is empty.
        /// </summary>
        private ListLayoutDesignerColumnViewModel _columnsFocusedItem;
        private ListLayoutDesignerFormatListItem _formatsFocusedItem;

        /// <summary>
        /// Layout flags copied one-to-one from and to ListLayoutModel by LoadLayout and SaveLayout.
        /// </summary>
        public bool FindVisible { get; set; }
        public bool GroupByVisible { get; set; }
        public bool GroupFooterVisible { get; set; }
        public bool FooterVisible { get; set; }
        public bool AutoCollapseGroups { get; set; }

        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerViewModel_Columns))]
        [UIList(ViewType = UIListViewType.InlineTable, Editable = false, ShowMenu = false, AddCommand = nameof(AddColumn))]
        public IList<ListLayoutDesignerColumnViewModel> Columns { get; } = new List<ListLayoutDesignerColumnViewModel>();
        public ListLayoutDesignerColumnViewModel ColumnsFocusedItem
        {
            get => _columnsFocusedItem ?? (_columnsFocusedItem = Columns.FirstOrDefault());
            set => _columnsFocusedItem = value;
        }

        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerViewModel_Formats))]
        [UIList(ViewType = UIListViewType.InlineTable, DetailsViewMember = "Model", Editable = false, ShowMenu = false, AddCommand = nameof(AddFormat))]
        public IList<ListLayoutDesignerFormatListItem> Formats { get; } = new List<ListLayoutDesignerFormatListItem>();
        public ListLayoutDesignerFormatListItem FormatsFocusedItem
        {
            get => _formatsFocusedItem ?? (_formatsFocusedItem = Formats.FirstOrDefault());
            set => _formatsFocusedItem = value;
        }

        internal ListLayoutDesignerViewModel(DataSourceViewDesignerViewModel dataSourceViewDesigner)
            : base(dataSourceViewDesigner)
        {
            Caption = Strings.ListLayoutDesignerViewModel_Caption;
        }

        #region Columns

        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerViewModel_AddColumn))]
        [UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.Add), nameof(UIColors.Green))]
        [UICommand(nameof(Columns), UICommandSection.ToolBarPrimary, 42)]
        public void AddColumn()
        {
            // Opens the column dialog; AddColumnCore runs with the picked column.
            DataSourceViewDesigner.SelectColumn(this, AddColumnCore, false);
        }
        /// <summary>
        /// Picking a column already in the list removes it instead of adding a duplicate, so the
        /// command toggles; a new column starts at the descriptor's default width.
        /// </summary>
        private void AddColumnCore(ColumnDescriptorInfo column)
        {
            var existingItem = Columns.FirstOrDefault(x => x.Column == column);
            if (existingItem != null)
                Columns.Remove(existingItem);
            else
            {
                var item = new ListLayoutDesignerColumnViewModel(this, column)
                {
                    Width = column.Descriptor.GetDefaultColumnWidth()
                };
                Columns.Add(item);
            }
        }

        #endregion
        #region Custom Columns

        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerViewModel_AddCustomColumn))]
        [UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.Add), nameof(UIColors.Blue))]
        [UICommand(nameof(Columns), UICommandSection.ToolBarPrimary, 61)]
        public void AddCustomColumn()
        {
            DataSourceViewDesigner.SelectColumn(this, AddCustomColumnCore, true);
        }
        /// <summary>
        /// The picked column's name becomes the expression of a new custom column with a generated
        /// name such as CustomColumn3, whose caption is derived from that name; the new column is
        /// focused and this designer view is made active again.
        /// </summary>
        private void AddCustomColumnCore(ColumnDescriptorInfo column)
        {
            var columnName = GenerateCustomColumnName();

            var item = new ListLayoutDesignerCustomColumnViewModel(this, columnName)
            {
                CustomCaption = columnName.ToDisplayName(),
                Expression = column.Name,
                Width = column.Descriptor.GetDefaultColumnWidth()
            };
            Columns.Add(item);
            ColumnsFocusedItem = item;
            DataSourceViewDesigner.ActiveView = this;
        }

        #endregion
        #region Move Up

        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerViewModel_MoveUp))]
        [UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.ArrowUp))]
        [UICommand(nameof(Columns), UICommandSection.ToolBarPrimary, 96)]
        public void MoveUp()
        {
            // Expects CanMoveUp to hold, so index is at least 1. Removing then inserting at index
            // - 1 swaps with the previous item: [A,B,C] with C focused becomes [A,C,B].
            var item = ColumnsFocusedItem;
            var index = Columns.IndexOf(item);
            Columns.RemoveAt(index);
            Columns.Insert(index - 1, item);
        }
        public bool CanMoveUp() => ColumnsFocusedItem != null && Columns.IndexOf(ColumnsFocusedItem) > 0;

        #endregion
        #region Move Down

        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerViewModel_MoveDown))]
        [UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.ArrowDown))]
        [UICommand(nameof(Columns), UICommandSection.ToolBarPrimary, 109)]
        public void MoveDown()
        {
            // Expects CanMoveDown to hold. After removal the list is one shorter, so inserting at
            // index + 1 lands after the former next item: [A,B,C] with A focused becomes [B,A,C].
            var item = ColumnsFocusedItem;
            var index = Columns.IndexOf(item);
            Columns.RemoveAt(index);
            Columns.Insert(index + 1, item);
        }
        /// <summary>
        /// The last item cannot move down, since IndexOf + 1 must stay below Count.
        /// </summary>
        public bool CanMoveDown() => ColumnsFocusedItem != null && Columns.IndexOf(ColumnsFocusedItem) + 1 < Columns.Count;

        #endregion
        #region Remove

        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerViewModel_Remove))]
        [UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.Remove), nameof(UIColors.Danger))]
        [UICommand(nameof(Columns), UICommandSection.ToolBarPrimary, 122)]
        public void Remove() => Columns.Remove(ColumnsFocusedItem);
        public bool CanRemove() => ColumnsFocusedItem != null;

        #endregion

        #region Add

        [UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.Add), nameof(UIColors.Green))]
        [UICommand(nameof(Formats), UICommandSection.ToolBarPrimary, 127)]
        public void AddFormat()
        {
            // A new rule starts empty and receives focus.
            var formatItem = new ListLayoutDesignerFormatListItem(this);
            Formats.Add(formatItem);
            FormatsFocusedItem = formatItem;
        }

        #endregion
        #region Move Up

        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerViewModel_MoveUp))]
        [UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.ArrowUp))]
        [UICommand(nameof(Formats), UICommandSection.ToolBarPrimary, 137)]
        public void FormatMoveUp()
        {
            // Same remove-and-insert swap as MoveUp, applied to the format list; this order is the
            // order SaveLayout writes.
            var item = FormatsFocusedItem;
            var index = Formats.IndexOf(item);
            Formats.RemoveAt(index);
            Formats.Insert(index - 1, item);
        }
        public bool CanFormatMoveUp() => FormatsFocusedItem != null && Formats.IndexOf(FormatsFocusedItem) > 0;

        #endregion
        #region Move Down

        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerViewModel_MoveDown))]
        [UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.ArrowDown))]
        [UICommand(nameof(Formats), UICommandSection.ToolBarPrimary, 150)]
        public void FormatMoveDown()
        {
            // Same shift as MoveDown: [A,B,C] with A focused becomes [B,A,C].
            var item = FormatsFocusedItem;
            var index = Formats.IndexOf(item);
            Formats.RemoveAt(index);
            Formats.Insert(index + 1, item);
        }
        public bool CanFormatMoveDown() => FormatsFocusedItem != null && Formats.IndexOf(FormatsFocusedItem) + 1 < Formats.Count;

        #endregion
        #region Remove

        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerViewModel_Remove))]
        [UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.Remove), nameof(UIColors.Danger))]
        [UICommand(nameof(Formats), UICommandSection.ToolBarPrimary, 163)]
        public void RemoveFormat() => Formats.Remove(FormatsFocusedItem);
        public bool CanRemoveFormat() => FormatsFocusedItem != null;

        #endregion

        /// <summary>
        /// Checks every column and every rule even after a failure, so each rule refreshes its
        /// HasError and ConditionError; only the first failing message is kept through ??=.
        /// </summary>
        public override bool Validate(out string errorMessage)
        {
            var result = true;
            errorMessage = null;

            foreach (var column in Columns)
            {
                if (!column.Validate(out var columnMessage))
                {
                    result = false;
                    errorMessage ??= columnMessage;
                }
            }
            foreach (var otherFormatItem in Formats)
            {
                if (!otherFormatItem.Model.Validate(out var otherFormatMessage))
                {
                    result = false;
                    errorMessage ??= otherFormatMessage;
                }
            }

            return result;
        }

        public void LoadLayout(ListLayoutModel model)
        {
            // Clearing first makes a load replace the current columns rather than merge with them.
            Columns.Clear();

            foreach (var columnModel in model.Columns)
            {
                ListLayoutDesignerColumnViewModel column;

                // An empty Expression marks a data-source column, looked up by name, and names the
                // resolver does not know are dropped. A non-empty Expression makes a custom column
                // whose Name is its own generated name.
                if (string.IsNullOrEmpty(columnModel.Expression))
                {
                    var columnDescriptorInfo = DataSourceViewDesigner.DataSourceResolver.GetColumn(columnModel.Name);
                    if (columnDescriptorInfo == null)
                        continue;

                    column = new ListLayoutDesignerColumnViewModel(this, columnDescriptorInfo);
                }
                else
                {
                    column = new ListLayoutDesignerCustomColumnViewModel(this, columnModel.Name)
                    {
                        Expression = columnModel.Expression
                    };
                }

                column.CustomCaption = columnModel.Caption;
                column.ValueFormat = columnModel.ValueFormat;
                column.Hidden = columnModel.Hidden;
                column.GroupIndex = columnModel.GroupIndex;
                column.SortIndex = columnModel.SortIndex;
                column.SortDescending = columnModel.SortDescending;
                column.Fixed = columnModel.Fixed;
                column.AutoSize = columnModel.AutoSize;
                column.Width = columnModel.Width;
                column.LayoutRow = columnModel.LayoutRow;
                // The model stores spans minus one, so a stored 0 loads as span 1; SaveLayout
                // subtracts one again.
                column.LayoutRowSpan = columnModel.LayoutRowSpan0 + 1;
                column.LayoutColumn = columnModel.LayoutColumn;
                column.LayoutColumnSpan = columnModel.LayoutColumnSpan0 + 1;

                // Summaries are appended to the new column's lists.
                column.Summaries.AddRange(columnModel.Summaries);
                column.GroupSummaries.AddRange(columnModel.GroupSummaries);

                Columns.Add(column);
            }

            // Formats load after Columns because they look their column up by FullPath in the list
            // just built. A rule whose named column is not found is skipped, while a rule with no
            // column name loads with a null Column.
            Formats.Clear();

            foreach (var styleModel in model.Formats)
            {
                ListLayoutDesignerColumnViewModel column = null;
                if (!string.IsNullOrEmpty(styleModel.ColumnName))
                {
                    column = Columns.FirstOrDefault(x => x.FullPath == styleModel.ColumnName);
                    if (column == null)
                        continue;
                }

                // The nested initializer sets members on the Model the list item already holds;
                // the *Value setters parse the stored colour and font strings.
                var format = new ListLayoutDesignerFormatListItem(this)
                {
                    Model =
                    {
                        Column = column,
                        Condition = styleModel.Condition,
                        ColorValue = styleModel.Color,
                        BackgroundColorValue = styleModel.BackgroundColor,
                        Alignment = styleModel.Alignment,
                        FontValue = styleModel.Font
                    }
                };

                Formats.Add(format);
            }

            FindVisible = model.FindVisible;
            GroupByVisible = model.GroupByVisible;
            GroupFooterVisible = model.GroupFooterVisible;
            FooterVisible = model.FooterVisible;
            AutoCollapseGroups = model.AutoCollapseGroups;
        }
        public ListLayoutModel SaveLayout()
        {
            var model = new ListLayoutModel();

            foreach (var item in Columns)
            {
                // A caption that equals the column's display name after trimming is saved as null,
                // e.g. " Price " over a column shown as Price.
                var caption = item.CustomCaption?.Trim();
                if (caption == item.Column?.DisplayName)
                    caption = null;

                // A custom column saves its FullPath as Name together with its Expression. A plain
                // column saves the descriptor name with a null Expression, which is how LoadLayout
                // tells the two apart.
                var columnModel = new ListLayoutColumnModel
                {
                    Name = (item as ListLayoutDesignerCustomColumnViewModel)?.FullPath ?? item.Column?.Name,
                    Expression = (item as ListLayoutDesignerCustomColumnViewModel)?.Expression,
                    Caption = caption,
                    ValueFormat = item.ValueFormat,
                    Hidden = item.Hidden,
                    GroupIndex = item.GroupIndex,
                    SortIndex = item.SortIndex,
                    SortDescending = item.SortDescending,
                    Fixed = item.Fixed,
                    AutoSize = item.AutoSize,
                    Width = item.Width,
                    LayoutRow = item.LayoutRow,
                    LayoutRowSpan0 = item.LayoutRowSpan - 1,
                    LayoutColumn = item.LayoutColumn,
                    LayoutColumnSpan0 = item.LayoutColumnSpan - 1
                };
                columnModel.Summaries.AddRange(item.Summaries);
                columnModel.GroupSummaries.AddRange(item.GroupSummaries);

                model.Columns.Add(columnModel);
            }

            foreach (var formatItem in Formats)
            {
                // Alignment is written only for rules with a column; colours and font go out as
                // strings, null when default.
                model.Formats.Add(new ListLayoutFormatModel
                {
                    ColumnName = formatItem.Model.ColumnName,
                    Condition = formatItem.Model.Condition,
                    Color = formatItem.Model.ColorValue,
                    BackgroundColor = formatItem.Model.BackgroundColorValue,
                    Alignment = string.IsNullOrEmpty(formatItem.Model.ColumnName) ? null : formatItem.Model.Alignment,
                    Font = formatItem.Model.FontValue
                });
            }

            model.FindVisible = FindVisible;
            model.GroupByVisible = GroupByVisible;
            model.GroupFooterVisible = GroupFooterVisible;
            model.FooterVisible = FooterVisible;
            model.AutoCollapseGroups = AutoCollapseGroups;

            return model;
        }

        /// <summary>
        /// Tries CustomColumn1 up to CustomColumn199 and returns the first name used neither by a
        /// listed column nor by the data source.
        /// </summary>
        private string GenerateCustomColumnName()
        {
            for (var i = 1; i < 200; i++)
            {
                var columnName = "CustomColumn" + i;
                if (Columns.All(x => x.FullPath != columnName)
                    && DataSourceViewDesigner.DataSourceResolver.GetColumn(columnName) == null)
                {
                    return columnName;
                }
            }
            // Fallback after those 199 tries: the first 8 characters of a hyphen-free GUID, with
            // digits 0-9 turned into letters a-j so the suffix holds letters only.
            var generatedNames = new string(Guid.NewGuid().ToString("N").Select(x => (char)(Char.IsDigit(x) ? 'a' + (x - '0') : x)).Take(8).ToArray());
            return "CustomColumn_" + generatedNames;
        }
    }
}
