/*
 * Declares the per-property attribute that describes a list column: its type and display type,
 * grid layout position, order, size, alignment, grouping, summaries and use in search. Setting
 * ColumnType also picks a DisplayType for the known column types. The nullable-backed properties
 * pair a getter that falls back to the enum default with a Has* flag that says whether a value was
 * given. Every current constructor records the caller's source line as Order by default, so
 * columns listed one after another sort in declaration order, and the obsolete constructors and
 * properties map older size-mode and row settings onto AutoSize, LayoutRow and Order.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FenraNix.UI.Design;

namespace FenraNix.UI.Annotations
{
    /// <exclude />
    [JetBrains.Annotations.MeansImplicitUse]
    [AttributeUsage(AttributeTargets.Property)]
    public class UIListColumnAttribute : Attribute
    {
        /// <summary>
        /// _columnType is not nullable, so ColumnType has no Has* flag and reads as the enum
        /// default when it was never set.
        /// </summary>
        private UIListColumnType _columnType;
        private UIColumnDisplayType? _displayType;
        private UIAlignment? _alignment;
        private UIAlignment? _verticalAlignment;
        private UISummaryType? _groupSummary;
        private UISummaryType? _summary;

        public UIListColumnType ColumnType
        {
            get => _columnType;
            set
            {
                _columnType = value;
                // Only Text, Image and ImageWithText change DisplayType; any other ColumnType
                // leaves it unchanged. Because the assignment goes through DisplayType,
                // HasDisplayType becomes true, and a DisplayType set earlier is overwritten: for
                // example, DisplayType = Icon followed by ColumnType = Text ends with Value.
                switch (value)
                {
                    case UIListColumnType.Text:
                        DisplayType = UIColumnDisplayType.Value;
                        break;
                    case UIListColumnType.Image:
                        DisplayType = UIColumnDisplayType.Icon;
                        break;
                    case UIListColumnType.ImageWithText:
                        DisplayType = UIColumnDisplayType.Value;
                        break;
                }
            }
        }
        public UIColumnDisplayType DisplayType
        {
            get => _displayType.GetValueOrDefault();
            set => _displayType = value;
        }
        /// <summary>
        /// True once DisplayType has been assigned, either directly or through a ColumnType setting
        /// that picks one.
        /// </summary>
        public bool HasDisplayType => _displayType.HasValue;

        /// <summary>
        /// The initializer is what sets -1 here; DefaultValue only describes that value as
        /// metadata, so the two have to stay equal, as they must for LayoutColumn.
        /// </summary>
        [DefaultValue(-1)]
        public int LayoutRow { get; set; } = -1;
        [DefaultValue(-1)]
        public int LayoutColumn { get; set; } = -1;

        public int Order { get; set; }
        public int Size { get; set; }
        public bool AutoSize { get; set; }
        public string Format { get; set; }
        public bool Hidden { get; set; }
        public bool Fixed { get; set; }

        public UIAlignment Alignment
        {
            get => _alignment.GetValueOrDefault();
            set => _alignment = value;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool HasAlignment => _alignment.HasValue;

        public UIAlignment VerticalAlignment
        {
            get => _verticalAlignment.GetValueOrDefault();
            set => _verticalAlignment = value;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool HasVerticalAlignment => _verticalAlignment.HasValue;

        /// <summary>
        /// -1 is the unset value given by the initializer, and DefaultValue must match it.
        /// </summary>
        [DefaultValue(-1)]
        public int GroupIndex { get; set; } = -1;

        public UISummaryType GroupSummary
        {
            get => _groupSummary.GetValueOrDefault();
            set => _groupSummary = value;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool HasGroupSummary => _groupSummary.HasValue;

        public UISummaryType Summary
        {
            get => _summary.GetValueOrDefault();
            set => _summary = value;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool HasSummary => _summary.HasValue;

        [RelatedProperty(Suffix = "Link", IsOneWay = true)]
        public string LinkProperty { get; set; }

        [DefaultValue(true)]
        public bool UseInSearch { get; set; } = true;

        /// <exclude />
        public UIListColumnAttribute([CallerLineNumber] int order = -1)
        {
            Order = order;
        }
        /// <exclude />
        public UIListColumnAttribute(bool autoSize, [CallerLineNumber] int order = -1)
        {
            AutoSize = autoSize;
            Order = order;
        }
        /// <exclude />
        public UIListColumnAttribute(UIListColumnType columnType, [CallerLineNumber] int order = -1)
        {
            // ColumnType goes through its setter, so this overload and the others taking a column
            // type also set DisplayType for the known column types.
            ColumnType = columnType;
            Order = order;
        }
        /// <exclude />
        public UIListColumnAttribute(UIListColumnType columnType, bool autoSize, [CallerLineNumber] int order = -1)
        {
            ColumnType = columnType;
            AutoSize = autoSize;
            Order = order;
        }

        /// <exclude />
        public UIListColumnAttribute(int row, int column, [CallerLineNumber] int order = -1)
        {
            LayoutRow = row;
            LayoutColumn = column;
            Order = order;
        }
        /// <exclude />
        public UIListColumnAttribute(int row, int column, bool autoSize, [CallerLineNumber] int order = -1)
        {
            LayoutRow = row;
            LayoutColumn = column;
            AutoSize = autoSize;
            Order = order;
        }
        /// <exclude />
        public UIListColumnAttribute(int row, int column, UIListColumnType columnType, [CallerLineNumber] int order = -1)
        {
            LayoutRow = row;
            LayoutColumn = column;
            ColumnType = columnType;
            Order = order;
        }
        /// <exclude />
        public UIListColumnAttribute(int row, int column, UIListColumnType columnType, bool autoSize, [CallerLineNumber] int order = -1)
        {
            LayoutRow = row;
            LayoutColumn = column;
            ColumnType = columnType;
            AutoSize = autoSize;
            Order = order;
        }

        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public UIListColumnAttribute(UIListColumnSizeMode sizeMode, [CallerLineNumber] int order = -1)
        {
            SizeMode = sizeMode;
            Order = order;
        }
        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public UIListColumnAttribute(UIListColumnSizeMode sizeMode, int size, [CallerLineNumber] int order = -1)
        {
            SizeMode = sizeMode;
            Size = size;
            Order = order;
        }
        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public UIListColumnAttribute(UIListColumnSizeMode sizeMode, UIListColumnType columnType, [CallerLineNumber] int order = -1)
        {
            ColumnType = columnType;
            SizeMode = sizeMode;
            Order = order;
        }
        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public UIListColumnAttribute(UIListColumnSizeMode sizeMode, int size, UIListColumnType columnType, [CallerLineNumber] int order = -1)
        {
            ColumnType = columnType;
            SizeMode = sizeMode;
            Size = size;
            Order = order;
        }

        /// <summary>
        /// In these obsolete row overloads the second integer is Order, not a layout column, and
        /// Order is not taken from the caller's line; LayoutColumn stays -1. For example, (2, 5,
        /// Fill) gives LayoutRow 2, Order 5 and AutoSize true.
        /// </summary>
        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public UIListColumnAttribute(int row, int order, UIListColumnSizeMode sizeMode)
        {
            LayoutRow = row;
            Order = order;
            SizeMode = sizeMode;
        }
        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public UIListColumnAttribute(int row, int order, UIListColumnSizeMode sizeMode, int size)
        {
            LayoutRow = row;
            Order = order;
            SizeMode = sizeMode;
            Size = size;
        }
        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public UIListColumnAttribute(int row, int order, UIListColumnSizeMode sizeMode, UIListColumnType columnType)
        {
            LayoutRow = row;
            Order = order;
            SizeMode = sizeMode;
            ColumnType = columnType;
        }
        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public UIListColumnAttribute(int row, int order, UIListColumnSizeMode sizeMode, int size, UIListColumnType columnType)
        {
            LayoutRow = row;
            Order = order;
            SizeMode = sizeMode;
            Size = size;
            ColumnType = columnType;
        }

#pragma warning disable 1591

        /// <summary>
        /// The casts convert by underlying number, so each TextAlignment value maps to the
        /// UIAlignment with the same numeric value; setting this also makes HasAlignment true.
        /// </summary>
        [Obsolete("Please use HorizontalAlignment instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TextAlignment HorizontalAlignment
        {
            get => (TextAlignment)Alignment;
            set => Alignment = (UIAlignment)value;
        }

        [Obsolete("Please use HasAlignment instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool HasHorizontalAlignment => HasAlignment;

        /// <summary>
        /// SizeMode is stored only as AutoSize: setting Fill makes AutoSize true and any other mode
        /// makes it false. Reading gives back only Fill or Absolute, so a mode other than those two
        /// does not read back as it was set.
        /// </summary>
        [Obsolete("Please use AutoSize instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public UIListColumnSizeMode SizeMode
        {
            get => AutoSize ? UIListColumnSizeMode.Fill : UIListColumnSizeMode.Absolute;
            set => AutoSize = value == UIListColumnSizeMode.Fill;
        }

        [Obsolete("Please use remote columns instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ForeignViewName { get; set; }

        /// <summary>
        /// Row is an alias for LayoutRow and has no storage of its own.
        /// </summary>
        [Obsolete("Please use LayoutRow instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Row
        {
            get => LayoutRow;
            set => LayoutRow = value;
        }
#pragma warning restore
    }
}
