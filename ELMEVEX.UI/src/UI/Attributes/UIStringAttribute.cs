/*
 * Data-type attribute, at most one per property, for a string editor: its kind, code syntax,
 * maximum length, line-count range and alignment. The setters clamp values to at least 1 and keep
 * the minimum line count no greater than the maximum.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class UIStringAttribute : UIDataTypeAttribute
    {
        internal const int DefaultMinimumLineCount = 3;
        internal const int DefaultMaximumLineCount = 10;

        /// <summary>
        /// The defaults are a length of 32767 and 3 to 10 lines.
        /// </summary>
        int _maximumLength = 32767;
        int _minimumLineCount = DefaultMinimumLineCount;
        int _maximumLineCount = DefaultMaximumLineCount;

        public UIStringAttribute()
        {
        }

        public UIStringAttribute(UIStringType stringType)
        {
            StringType = stringType;
        }

        public UIStringAttribute(UIStringType stringType, int minimumLineCount, int maximumLineCount)
        {
            StringType = stringType;
            MinimumLineCount = minimumLineCount;
            MaximumLineCount = maximumLineCount;
        }

        public UIStringType StringType { get; private set; }

        public string CodeSyntax { get; set; }

        public int MaximumLength
        {
            get => _maximumLength;
            set => _maximumLength = Math.Max(1, value);
        }

        public int MinimumLineCount
        {
            get => _minimumLineCount;
            set
            {
                // Raising the minimum past the maximum lifts the maximum too: with 3..10, setting
                // 15 gives 15..15, and setting 0 gives 1..10.
                _minimumLineCount = Math.Max(1, value);
                if (_minimumLineCount > _maximumLineCount)
                {
                    _maximumLineCount = _minimumLineCount;
                }
            }
        }

        public int MaximumLineCount
        {
            get => _maximumLineCount;
            set
            {
                // Lowering the maximum below the minimum drags the minimum down: with 3..10,
                // setting 2 gives 2..2. The three-argument constructor sets the minimum first, so
                // passing 5 and 2 ends as 2..2.
                _maximumLineCount = Math.Max(1, value);
                if (_minimumLineCount > _maximumLineCount)
                {
                    _minimumLineCount = _maximumLineCount;
                }
            }
        }

        public UIStringAlignment HorizontalAlignment { get; set; }
    }
}
