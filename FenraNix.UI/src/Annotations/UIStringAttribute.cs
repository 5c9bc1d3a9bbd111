/*
 * Property attributes that choose how strings and text are shown. UIStringAttribute carries the
 * string kind, the line counts, a length and an alignment. Its obsolete HorizontalAlignment
 * converts to and from UIAlignment on each get and set. UITextAttribute keeps its alignments
 * nullable so that an unset value can be told apart from the zero default.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UIStringAttribute : UIDataTypeAttribute
    {
        public UIStringType StringType { get; }

        public string CodeSyntax { get; set; }

        public int MaximumLength { get; set; }
        public int MinimumLineCount { get; set; }
        public int MaximumLineCount { get; set; }
        public UIAlignment Alignment { get; set; }

        public UIStringAttribute() { }

        public UIStringAttribute(UIStringType type) => StringType = type;

        /// <summary>
        /// Only this constructor sets the line counts; the other constructors leave both at zero.
        /// </summary>
        public UIStringAttribute(UIStringType stringType, int minimumLineCount, int maximumLineCount)
        {
            StringType = stringType;
            MinimumLineCount = minimumLineCount;
            MaximumLineCount = maximumLineCount;
        }

        #region Obsolete

        [Obsolete("Please use Alignment instead.")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public UIStringAlignment HorizontalAlignment
        {
            get
            {
                // Only Center and End have counterparts; Start and every other value read as Near.
                return Alignment switch
                {
                    UIAlignment.Center => UIStringAlignment.Center,
                    UIAlignment.End => UIStringAlignment.Far,
                    _ => UIStringAlignment.Near,
                };
            }
            set
            {
                // Near and any value other than Center or Far write Start, so setting Right writes
                // End because Right equals Far.
                Alignment = value switch
                {
                    UIStringAlignment.Center => UIAlignment.Center,
                    UIStringAlignment.Far => UIAlignment.End,
                    _ => UIAlignment.Start,
                };
            }
        }

        #endregion
    }

    public class UITextAttribute : UIDataTypeAttribute
    {
        /// <summary>
        /// Null means never set; the getters then return the zero value, and HasAlignment tells the
        /// two cases apart.
        /// </summary>
        private UIAlignment? _alignment;
        private UIAlignment? _verticalAlignment;

        public UITextViewType ViewType { get; set; }

        public UIAlignment Alignment
        {
            get => _alignment.GetValueOrDefault();
            set => _alignment = value;
        }
        public UIAlignment VerticalAlignment
        {
            get => _verticalAlignment.GetValueOrDefault();
            set => _verticalAlignment = value;
        }

        internal bool HasAlignment => _alignment.HasValue;
        internal bool HasVerticalAlignment => _verticalAlignment.HasValue;
    }
}
