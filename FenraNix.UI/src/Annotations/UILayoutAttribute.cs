/*
 * Places a method or property in a grid layout and extends the ordering in UIOrderAttribute. The
 * parameterless constructor uses the caller's line number as both Order and Row. The (row, column)
 * constructor sets an explicit position with Order -1. Explicit mode is marked by HasRowAndColumn.
 * Setting Row, RowSpan, Column or ColumnSpan as a named argument also turns it on. Nullable fields
 * let Has* members tell unset alignment and scroll apart from their defaults.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FenraNix.UI.Design;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class UILayoutAttribute : UIOrderAttribute
    {
        private int _row;
        private int _column;
        /// <summary>
        /// Spans start at 1 so that a cell covers one row and one column unless told otherwise.
        /// </summary>
        private int _rowSpan = 1;
        private int _columnSpan = 1;

        [DefaultValue(1f)]
        public float RowSize { get; set; } = 1;
        [DefaultValue(1f)]
        public float ColumnSize { get; set; } = 1;

        /// <summary>
        /// Null means not given; the getters then return the enum's or bool's default value.
        /// </summary>
        private UILayoutAlignment? _alignment;
        private UILayoutAlignment? _verticalAlignment;
        private bool? _scroll;

        /// <summary>
        /// Initializes a new UILayoutAttribute instance with a new row.
        /// </summary>
        /// <param name="order"></param>
        public UILayoutAttribute([CallerLineNumber] int order = -1) : base(order)
        {
            _row = order;
            _column = 0;
        }
        /// <summary>
        /// Initializes a new UILayoutAttribute instance using row and column.
        /// </summary>
        /// <param name="row">Grid group index. Use -1 to create a new row or new column.</param>
        /// <param name="column">Group element index. Use -1 to create a new column or new row.</param>
        public UILayoutAttribute(int row, int column) : base(-1)
        {
            // Order is -1 here, so position comes from row and column rather than source line.
            Order = -1;
            _row = row;
            _column = column;
            HasRowAndColumn = true;
        }

        /// <summary>
        /// Starts false and only the explicit constructor or the position setters set it. Nothing
        /// in this class clears it again.
        /// </summary>
        internal bool HasRowAndColumn { get; private set; }
        public int Row
        {
            get => _row;
            // Named arguments run after the constructor. For example, [UILayout(Row = 2)] first
            // sets Row from the line number, then overwrites it with 2 and switches on explicit
            // mode.
            set
            {
                _row = value;
                HasRowAndColumn = true;
            }
        }
        [DefaultValue(1)]
        public int RowSpan
        {
            get => _rowSpan;
            // Changing a span alone also switches on explicit mode, even if Row and Column still
            // hold the values set by the default constructor.
            set
            {
                _rowSpan = value;
                HasRowAndColumn = true;
            }
        }
        public SizeMode RowSizeMode { get; set; }
        public int Column
        {
            get => _column;
            set
            {
                _column = value;
                HasRowAndColumn = true;
            }
        }
        [DefaultValue(1)]
        public int ColumnSpan
        {
            get => _columnSpan;
            set
            {
                _columnSpan = value;
                HasRowAndColumn = true;
            }
        }
        public SizeMode ColumnSizeMode { get; set; }
        /// <summary>
        /// Reading returns default(UILayoutAlignment) when unset; check HasAlignment to tell the
        /// two apart.
        /// </summary>
        public UILayoutAlignment Alignment
        {
            get => _alignment.GetValueOrDefault();
            set => _alignment = value;
        }
        public bool HasAlignment => _alignment.HasValue;
        public UILayoutAlignment VerticalAlignment
        {
            get => _verticalAlignment.GetValueOrDefault();
            set => _verticalAlignment = value;
        }
        public bool HasVerticalAlignment => _verticalAlignment.HasValue;
        /// <summary>
        /// Reads false when unset; HasScroll reports whether a value was given.
        /// </summary>
        public bool Scroll
        {
            get => _scroll.GetValueOrDefault();
            set => _scroll = value;
        }
        public bool HasScroll => _scroll.HasValue;
        public UILayoutEngineType LayoutType { get; set; }

        #region Obsolete

        /// <summary>
        /// These options keep their own nullable fields, separate from Alignment and
        /// VerticalAlignment.
        /// </summary>
        [Obsolete("Please use Alignment instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public UILayoutAlignmentOption HorizontalOptions
        {
            get => _horizontalOptions.GetValueOrDefault();
            set => _horizontalOptions = value;
        }
        [Obsolete("Please use VerticalAlignment instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public UILayoutAlignmentOption VerticalOptions
        {
            get => _verticalOptions.GetValueOrDefault();
            set => _verticalOptions = value;
        }
        private UILayoutAlignmentOption? _horizontalOptions;
        private UILayoutAlignmentOption? _verticalOptions;

        #endregion
    }
}
