/*
 * Backs the list layout designer's column editor. The base class holds a column's caption, value
 * format, sort and group indexes, layout grid position and width. The derived class defines a
 * column by a C# expression instead of an existing data column. The base class reads the column's
 * type and descriptor through virtual properties, and the expression column replaces them with the
 * results of compiling its expression. Validate runs the overridable ValidateCore and stores the
 * outcome in HasError, which switches Color to the danger color. The value format preview formats
 * a fixed sample value for the column type and is recomputed only when the format or the type
 * changes.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components.States;
using FenraNix.UI.Platform.Resources;
using FenraNix.Utils;

namespace FenraNix.UI.ViewModels
{
    /// <summary>
    /// Recompiles from OnRefresh, the method named by UIAutoRefresh. The compile results feed
    /// ColumnType and ColumnDescriptor, so the inherited value format preview follows the
    /// expression's result type.
    /// </summary>
    [UIAutoRefresh(OnRefresh = nameof(OnRefresh))]
    internal class ListLayoutDesignerCustomColumnViewModel : ListLayoutDesignerColumnViewModel
    {
        #region Properties

        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerCustomColumnViewModel_Expression)), UIGroup, UILayout(2, 0)]
        public string ExpressionGroup => null;

        [UIGroup(nameof(ExpressionGroup)), UILayout(24, RowSizeMode = SizeMode.Fill), UILabel(false), UIString(UIStringType.Code, CodeSyntax = "csharp")]
        public string Expression { get; set; }

        [UIGroup(nameof(ExpressionGroup)), UILayout(30), UIText]
        public string ExpressionError { get; set; }
        /// <summary>
        /// The error line is shown only while ExpressionError has text, and it is drawn in the
        /// danger color.
        /// </summary>
        public bool ExpressionErrorCanRead => !string.IsNullOrEmpty(ExpressionError);
        public UIColor ExpressionErrorColor => UIColors.Danger;

        /// <summary>
        /// Both stay null until TryCompile succeeds. A failed compile or an empty expression sets
        /// them back to null.
        /// </summary>
        internal override Type ColumnType => _type;
        internal override IColumnDescriptor ColumnDescriptor => _descriptor;

        #endregion

        #region Fields

        /// <summary>
        /// Holds the expression text seen by the last OnRefresh, so an unchanged expression is not
        /// compiled again.
        /// </summary>
        private string _lastCompiledExpression;
        private Type _type;
        private IColumnDescriptor _descriptor;

        #endregion

        #region Constructors

        public ListLayoutDesignerCustomColumnViewModel(ListLayoutDesignerViewModel owner, string name) : base(owner, name)
        { }

        #endregion

        #region Commands

        [UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.Add)), UICommand(nameof(ExpressionGroup), UICommandSection.BarMediumButtons, 42)]
        public void InsertColumn() => Owner.DataSourceViewDesigner.SelectColumn(Owner, OnInsertColumnName, true);
        private void OnInsertColumnName(ColumnDescriptorInfo obj)
        {
            // Trailing spaces are trimmed and then one space plus the column name is appended,
            // e.g. "a + " with column Price gives "a + Price"; a null expression gives " Price".
            Expression = Expression?.TrimEnd(' ') + " " + obj.Name;
            // Switches the designer back to this layout view after the picker has been used.
            Owner.DataSourceViewDesigner.ActiveView = Owner;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Emptiness is checked first so that it gets its own message. A failed compile is reported
        /// by Caption, or by FullPath when Caption is null, while the compiler's detail goes to
        /// ExpressionError.
        /// </summary>
        protected override bool ValidateCore(out string errorMessage)
        {
            if (string.IsNullOrWhiteSpace(Expression))
            {
                errorMessage = "Expression is empty.";
                return false;
            }

            if (!TryCompile())
            {
                errorMessage = "Invalid expression in column " + (Caption ?? FullPath) + ".";
                return false;
            }

            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Compiles against the designer's data source resolver, and a non-null descriptor means
        /// success. Besides returning the outcome, it updates ExpressionError, _type and
        /// _descriptor, and callers read the result through those members.
        /// </summary>
        internal bool TryCompile()
        {
            if (string.IsNullOrWhiteSpace(Expression))
            {
                ExpressionError = "Empty expression.";
                _type = null;
                _descriptor = null;
                return false;
            }

            var descriptor = ExpressionColumnDescriptorBuilder.TryCreateColumnDescriptor(FullPath, Caption, Expression, Owner.DataSourceViewDesigner.DataSourceResolver, out var error);
            var success = descriptor != null;
            ExpressionError = !success ? error : null;
            _type = descriptor?.Type;
            _descriptor = descriptor;

            return success;
        }

        public void OnRefresh()
        {
            // Compiles only when the text differs from the last refreshed value; compiling from
            // ValidateCore does not update _lastCompiledExpression.
            if (Expression != _lastCompiledExpression)
            {
                _lastCompiledExpression = Expression;
                TryCompile();
            }
        }

        #endregion
    }
    /// <summary>
    /// Edits one column of the layout. Column is null for expression columns, because they use the
    /// protected constructor, which never sets it.
    /// </summary>
    internal class ListLayoutDesignerColumnViewModel
    {
        #region Properties

        protected ListLayoutDesignerViewModel Owner { get; }
        protected bool HasError { get; set; }
        public ColumnDescriptorInfo Column { get; }
        /// <summary>
        /// Virtual so a derived column can supply its own descriptor and type; both are null here
        /// when Column is null.
        /// </summary>
        internal virtual IColumnDescriptor ColumnDescriptor => Column?.Descriptor;
        internal virtual Type ColumnType => Column?.Descriptor.Type;
        /// <summary>
        /// HasError is set by Validate, so the color reflects the last validation run.
        /// </summary>
        public UIColor Color => HasError ? UIColors.Danger : default;


        [UIInject]
        public UIPlatformKind PlatformKind { get; set; }
        /// <summary>
        /// The grid row and column settings below are shown only when the injected platform kind is
        /// Web.
        /// </summary>
        public bool IsMultilineLayout => PlatformKind == UIPlatformKind.Web;
        public IList<ListLayoutColumnSummaryModel> GroupSummaries { get; } = new List<ListLayoutColumnSummaryModel>();
        public IList<ListLayoutColumnSummaryModel> Summaries { get; } = new List<ListLayoutColumnSummaryModel>();

        #endregion

        #region UI Properties

        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerColumnViewModel_GeneralGroup)), UIGroup, UILayout(0, 0)]
        public string GeneralGroup => null;
        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerColumnViewModel_LayoutGroup)), UIGroup, UILayout(1, 0)]
        public string LayoutGroup => null;


        [UISupportedOn(UIPlatformKind.Desktop), UIGroup("GeneralGroup"), UILayout(42), UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerColumnViewModel_FullPath))]
        public string FullPath { get; protected set; }
        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerColumnViewModel_Caption)), UIGroup("GeneralGroup"), UILayout(47), UIListColumn(true, 48)]
        public string Caption
        {
            // Falls back to the column's display name when no custom caption is set. The setter
            // stores null for blank text or text equal to that name, e.g. with display name
            // "Price", setting "Price" clears CustomCaption while "Unit price" is kept.
            get => DataHelper.FirstNotNullOrEmptyWhiteSpace(CustomCaption, DefaultCaption);
            set => CustomCaption = !string.IsNullOrWhiteSpace(value) && value != DefaultCaption ? value : null;
        }
        private string DefaultCaption => Column?.DisplayName;
        internal string CustomCaption { get; set; }

        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerColumnViewModel_ValueFormat)), UIGroup("GeneralGroup"), UILayout(58)]
        public string ValueFormat { get; set; }
        /// <summary>
        /// True only when the column type is a value type (nullable types count as value types), so
        /// string columns cannot edit their format even though the preview has a string sample.
        /// </summary>
        public bool ValueFormatCanWrite => ColumnType?.IsValueType == true;

        [UIGroup("GeneralGroup"), UILayout(62), UIText(Alignment = UIAlignment.Left)]
        public string ValueFormatExample
        {
            get
            {
                // A null format is compared as the empty string, so switching between null and
                // empty does not trigger a recompute. A change of type does, e.g. after an
                // expression compiles to a different type.
                if (_valueFormatExampleFor != (ValueFormat ?? string.Empty) || _valueFormatExampleForType != ColumnType)
                {
                    _valueFormatExampleFor = ValueFormat ?? string.Empty;
                    _valueFormatExampleForType = ColumnType;
                    _valueFormatExample = GetValueFormatExample(ColumnType, ValueFormat, out _valueFormatExampleIsError);
                }

                return _valueFormatExample;
            }
        }
        /// <summary>
        /// Green when the sample formatted and danger when formatting threw; it reflects the
        /// example computed by the last read of ValueFormatExample.
        /// </summary>
        public UIColor ValueFormatExampleColor => _valueFormatExampleIsError ? UIColors.Danger : UIColors.Green;


        public bool Hidden { get; set; }
        public int? GroupIndex { get; set; }
        public int? SortIndex { get; set; }
        public bool SortDescending { get; set; }


        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerColumnViewModel_LayoutRow)), UIGroup("LayoutGroup"), UILayout(0, 0), UINumeric(Minimum = 0)]
        public int? LayoutRow { get; set; }
        public bool LayoutRowCanRead => IsMultilineLayout;

        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerColumnViewModel_LayoutRowSpan)), UIGroup("LayoutGroup"), UILayout(0, 1), UINumeric(Minimum = 1)]
        public int LayoutRowSpan { get => _layoutRowSpan; set => _layoutRowSpan = Math.Max(1, value); }
        public bool LayoutRowSpanCanRead => IsMultilineLayout;

        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerColumnViewModel_LayoutColumn)), UIGroup("LayoutGroup"), UILayout(1, 0), UINumeric(Minimum = 0)]
        public int? LayoutColumn { get; set; }
        public bool LayoutColumnCanRead => IsMultilineLayout;

        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerColumnViewModel_LayoutColumnSpan)), UIGroup("LayoutGroup"), UILayout(1, 1), UINumeric(Minimum = 1)]
        public int LayoutColumnSpan { get => _layoutColumnSpan; set => _layoutColumnSpan = Math.Max(1, value); }
        public bool LayoutColumnSpanCanRead => IsMultilineLayout;

        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerColumnViewModel_Width)), UIGroup("LayoutGroup"), UILayout(112)]
        public int Width { get; set; }
        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerColumnViewModel_AutoSize)), UIGroup("LayoutGroup"), UILayout(116)]
        public bool AutoSize { get; set; }
        [UIDisplay(typeof(Strings), nameof(Strings.ListLayoutDesignerColumnViewModel_Fixed)), UIGroup("LayoutGroup"), UILayout(120)]
        public bool Fixed { get; set; }
        /// <summary>
        /// The Fixed option is hidden on the web platform.
        /// </summary>
        public bool FixedCanRead => PlatformKind != UIPlatformKind.Web;

        #endregion

        #region Fields

        /// <summary>
        /// Spans start at 1, so a new column occupies one grid cell.
        /// </summary>
        private int _layoutRowSpan = 1;
        private int _layoutColumnSpan = 1;
        private bool _valueFormatExampleIsError;
        private string _valueFormatExample;
        private string _valueFormatExampleFor;
        private Type _valueFormatExampleForType;

        #endregion

        #region Constructors

        protected ListLayoutDesignerColumnViewModel(ListLayoutDesignerViewModel owner, string fullPath)
        {
            Owner = owner;
            FullPath = fullPath;
        }
        /// <summary>
        /// The null check runs inside the constructor chain, before the protected constructor
        /// receives the name, so a null column raises ArgumentNullException rather than
        /// NullReferenceException.
        /// </summary>
        public ListLayoutDesignerColumnViewModel(ListLayoutDesignerViewModel owner, ColumnDescriptorInfo column) : this(owner, (column ?? throw new ArgumentNullException(nameof(column))).Name)
        {
            Column = column;
        }

        #endregion

        #region Methods

        public bool Validate(out string errorMessage)
        {
            // HasError is overwritten on every call, so a later validation that passes clears the
            // danger color.
            HasError = !ValidateCore(out errorMessage);
            return !HasError;
        }

        /// <summary>
        /// Base columns always pass; the expression column overrides this with its emptiness and
        /// compile checks.
        /// </summary>
        protected virtual bool ValidateCore(out string errorMessage)
        {
            errorMessage = null;
            return true;
        }

        #endregion

        #region Object

        public override string ToString() => Caption ?? "No name";

        #endregion

        private static string GetValueFormatExample(Type type, string format, out bool isError)
        {
            isError = false;

            // Without a type there is nothing to format, so a placeholder is returned without
            // flagging an error.
            if (type == null)
                return "---";
            // Nullable types are unwrapped, so int? gets the same preview as int.
            type = Nullable.GetUnderlyingType(type) ?? type;

            object value;
            // Sample values are fixed per type: ushort uses a short sample, and uint, long and
            // ulong use an int sample, so the formatted value is not always of the column's exact
            // type. Types outside this list get the placeholder.
            if (type == typeof(byte))
                value = (byte)123;
            else if (type == typeof(short) || type == typeof(ushort))
                value = (short)12345;
            else if (type == typeof(int) || type == typeof(uint) || type == typeof(long) || type == typeof(ulong))
                value = 123456789;
            else if (type == typeof(float))
                value = 123456789f;
            else if (type == typeof(double))
                value = 123456789.12345678912;
            else if (type == typeof(decimal))
                value = 123456789.123456789m;
            else if (type == typeof(DateTime))
                value = DateTime.Now;
            else if (type == typeof(TimeSpan))
                value = DateTime.Now.TimeOfDay;
            else if (type == typeof(string))
                value = "example text";
            else
                return "---";

            // If the format cannot be applied, the exception message is returned with isError set,
            // so the property getter does not throw.
            try
            {
                return ColumnDescriptorHelper.Format(value, format, true);
            }
            catch (Exception exc)
            {
                isError = true;
                return exc.Message;
            }
        }
    }
}
