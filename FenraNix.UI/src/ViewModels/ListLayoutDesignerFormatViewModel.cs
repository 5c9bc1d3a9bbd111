/*
 * Edits one conditional format rule of a list layout. A rule has an optional target column, a
 * condition expression, colours, an alignment and bold and italic flags. The owning
 * ListLayoutDesignerViewModel supplies three things: the column list for the picker, the
 * column-selection dialog and the data-source resolver that checks the condition. The condition is
 * rechecked on refresh only when its text or the chosen column has changed since the last check,
 * and again through Validate, which records HasError. The string *Value properties convert the
 * typed colour and font values to and from the strings the owner loads and saves.
 */
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Platform.Resources;

namespace FenraNix.UI.ViewModels
{
    [UIAutoRefresh(OnRefresh = nameof(OnRefresh))]
    internal class ListLayoutDesignerFormatViewModel
    {
        /// <summary>
        /// Owning designer; ColumnNameSource, InsertColumn and TryCompile all dereference it, so it
        /// must be non-null.
        /// </summary>
        private readonly ListLayoutDesignerViewModel _owner;
        /// <summary>
        /// Condition and column seen at the last refresh; OnRefresh compares against these two to
        /// decide whether a recompile is needed.
        /// </summary>
        private string _lastCompiledCondition;
        private ListLayoutDesignerColumnViewModel _lastCompiledColumn;

        public bool HasError { get; private set; }

        /// <summary>
        /// These get-only string members hold no value; other members name them in UIGroup, so they
        /// serve as the anchors for the general, condition and format sections.
        /// </summary>
        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerColumnViewModel_GeneralGroup))]
        [UIGroup]
        [UILayout(0, 0)]
        public string GeneralGroup { get; }

        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerFormatViewModel_Condition))]
        [UIGroup]
        [UILayout(1, 0, RowSizeMode = SizeMode.SizeToContent)]
        public string ConditionGroup { get; }

        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerFormatViewModel_Format))]
        [UIGroup]
        [UILayout(2, 0)]
        public string FormatGroup { get; }

        /// <summary>
        /// Target column picked from ColumnNameSource; null is allowed and means the rule names no
        /// column, in which case Alignment is hidden and SaveLayout writes no alignment.
        /// </summary>
        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerFormatViewModel_ApplyTo))]
        [UIGroup(nameof(GeneralGroup))]
        [UILayout(32)]
        [UIDictionary(nameof(ColumnNameSource), DisplayMember = nameof(ListLayoutDesignerColumnViewModel.Caption), AllowNull = true)]
        public ListLayoutDesignerColumnViewModel Column { get; set; }

        /// <summary>
        /// Returns the owner's own list rather than a copy, so columns added or removed in the
        /// designer appear in the picker.
        /// </summary>
        public IList<ListLayoutDesignerColumnViewModel> ColumnNameSource => _owner.Columns;
        /// <summary>
        /// FullPath is the key LoadLayout uses to find the column again; null when no column is
        /// chosen.
        /// </summary>
        public string ColumnName => Column?.FullPath;

        [UIGroup(nameof(ConditionGroup))]
        [UILayout(39, RowSizeMode = SizeMode.SizeToContent)]
        [UILabel(false)]
        [UIString(type: UIStringType.CodeWindow, CodeSyntax = "csharp")]
        public string Condition { get; set; }

        [UIGroup(nameof(ConditionGroup))]
        [UILayout(45)]
        [UIText]
        public string ConditionError { get; set; }

        /// <summary>
        /// True only when the last check left an error message.
        /// </summary>
        public bool ConditionErrorCanRead
        {
            get => !string.IsNullOrEmpty(ConditionError);
        }

        public UIColor ConditionErrorColor
        {
            get => UIColors.Danger;
        }

        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerFormatViewModel_Color))]
        [UIGroup(nameof(FormatGroup))]
        [UILayout(53)]
        [UIColorPicker]
        public UIColor Color { get; set; }

        /// <summary>
        /// A default colour maps to null, so an unset colour is saved as no value; the setter
        /// parses the string with UIColor.FromString.
        /// </summary>
        public string ColorValue
        {
            get => !Color.IsDefault ? Color.ToString() : null;
            set => Color = UIColor.FromString(value);
        }

        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerFormatViewModel_BackgroundColor))]
        [UIGroup(nameof(FormatGroup))]
        [UILayout(60)]
        public UIColor BackgroundColor { get; set; }

        public string BackgroundColorValue
        {
            get => !BackgroundColor.IsDefault ? BackgroundColor.ToString() : null;
            set => BackgroundColor = UIColor.FromString(value);
        }

        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerFormatViewModel_Alignment))]
        [UIGroup(nameof(FormatGroup))]
        [UILayout(66)]
        public UIAlignment? Alignment { get; set; }

        /// <summary>
        /// Alignment is only offered when a column is chosen.
        /// </summary>
        public bool AlignmentCanRead
        {
            get => Column != null;
        }

        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerFormatViewModel_Bold))]
        [UIGroup(nameof(FormatGroup))]
        [UILayout(72)]
        public bool? FontBold { get; set; }

        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerFormatViewModel_Italic))]
        [UIGroup(nameof(FormatGroup))]
        [UILayout(77)]
        public bool? FontItalic { get; set; }

        /// <summary>
        /// Built on each read with no family and size 0: FontBold true gives DemiBold, false gives
        /// Normal, null gives Default; FontItalic passes through unchanged.
        /// </summary>
        public UIFont Font
        {
            get => new UIFont(null, 0, FontBold.HasValue ? (FontBold.Value ? UIFontWeight.DemiBold : UIFontWeight.Normal) : UIFontWeight.Default, FontItalic);
        }

        public string FontValue
        {
            get => !Font.IsDefault ? Font.ToString() : null;
            set
            {
                UIFont.TryParse(value, out var uiFont);
                // Bold is recovered from the weight: Default gives null, anything heavier than
                // Normal gives true, so the DemiBold written by Font reads back as bold, and
                // Normal gives false.
                FontBold = uiFont.Weight == UIFontWeight.Default ? (bool?)null : uiFont.Weight > UIFontWeight.Normal;
                FontItalic = uiFont.IsItalic;
            }
        }

        public ListLayoutDesignerFormatViewModel(ListLayoutDesignerViewModel owner)
        {
            _owner = owner;
        }

        [UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.Add))]
        [UICommand(nameof(ConditionGroup), UICommandSection.ToolBarPrimary, 107)]
        public void InsertColumn()
        {
            _owner.DataSourceViewDesigner.SelectColumn(_owner, OnInsertColumnName, true);
        }
        /// <summary>
        /// Callback from the column dialog: trailing spaces are trimmed and the column name
        /// appended after one space, e.g. "Price &gt; " becomes "Price &gt; Amount", while a null
        /// condition becomes " Amount". Focus is then handed back to the owner view.
        /// </summary>
        private void OnInsertColumnName(ColumnDescriptorInfo obj)
        {
            Condition = Condition?.TrimEnd(' ') + " " + obj.Name;
            _owner.DataSourceViewDesigner.ActiveView = _owner;
        }

        /// <summary>
        /// Stores the outcome in HasError; errorMessage gets a fixed text while the detailed
        /// message from the condition check stays in ConditionError.
        /// </summary>
        public bool Validate(out string errorMessage)
        {
            HasError = !ValidateCore(out errorMessage);
            return !HasError;
        }
        public bool ValidateCore(out string errorMessage)
        {
            if (!TryCompile())
            {
                errorMessage = "Invalid style condition.";
                return false;
            }
            errorMessage = null;
            return true;
        }
        /// <summary>
        /// A blank condition is valid and clears any earlier error. A custom column is compiled
        /// first, before its ColumnDescriptor is passed on; with no column the descriptor passed is
        /// null.
        /// </summary>
        private bool TryCompile()
        {
            if (string.IsNullOrWhiteSpace(Condition))
            {
                ConditionError = null;
                return true;
            }

            if (Column is ListLayoutDesignerCustomColumnViewModel customColumn)
                customColumn.TryCompile();

            var result = FormatConditionBuilder.ValidateCondition(Column?.ColumnDescriptor, Condition, _owner.DataSourceViewDesigner.DataSourceResolver, out var errorMessage);
            ConditionError = !result ? errorMessage : null;
            return result;
        }

        /// <summary>
        /// Recompiles only when Condition or Column differs from the last refresh, so an unchanged
        /// rule is not rechecked each time; the remembered values are updated before compiling.
        /// </summary>
        public void OnRefresh()
        {
            if (Condition != _lastCompiledCondition || Column != _lastCompiledColumn)
            {
                _lastCompiledCondition = Condition;
                _lastCompiledColumn = Column;
                TryCompile();
            }
        }
    }
}
