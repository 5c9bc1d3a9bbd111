/*
 * Describes conditional styling for the cells of one named column and turns it into a cell
 * formatter. CreateFormatter collects one setter for each style that differs from the default
 * (color, background, alignment, font) and wraps them behind the condition. It returns null when
 * no style is set. Equality adds the column name and alignment to the base comparison; the
 * condition delegate is not compared, only its expression text.
 */
using System;

namespace FenraNix.UI.ComponentModel
{
    internal class UICellFormat : UIElementFormat
    {
        public string ColumnName { get; }
        public Func<UICell, bool> Condition { get; }
        public UIAlignment? Alignment { get; set; }

        public UICellFormat(string columnName, Func<UICell, bool> condition, string conditionExpression) : base(conditionExpression)
        {
            ColumnName = columnName ?? throw new ArgumentNullException(nameof(columnName));
            Condition = condition ?? throw new ArgumentNullException(nameof(condition));
        }

        public Action<UICell> CreateFormatter()
        {
            Action<UICell> formatter = null;

            if (!Color.IsDefault)
            {
                // Each value is copied into a local, so changing the format's properties later
                // does not affect a formatter that has already been created.
                var color = Color;
                formatter += s => s.Color = color;
            }
            if (!BackgroundColor.IsDefault)
            {
                var backColor = BackgroundColor;
                formatter += s => s.BackgroundColor = backColor;
            }
            if (Alignment.HasValue)
            {
                var alignment = Alignment.Value;
                formatter += s => s.Alignment = alignment;
            }
            if (!Font.IsDefault)
            {
                var font = Font;
                formatter += s => s.Font = font;
            }

            if (formatter == null)
                return null;

            var condition = Condition;
            // The condition is checked again each time a cell is formatted, and cells that fail it
            // are left untouched.
            return s =>
            {
                if (!condition(s))
                    return;

                formatter.Invoke(s);
            };
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hash = base.GetHashCode();
                hash = (hash * 397) ^ ColumnName.GetHashCode();
                hash = (hash * 397) ^ Alignment.GetHashCode();
                return hash;
            }
        }
        public override bool Equals(object obj)
        {
            if (base.Equals(obj) && obj is UICellFormat f && f.ColumnName == ColumnName && f.Alignment == Alignment)
                return true;

            return false;
        }
    }
}
