using System;

namespace FenraNix.UI.ComponentModel
{
    /// <summary>
    /// Conditional styling for whole rows. It works like the cell format, with color, background
    /// and font but no alignment, and it applies its setters only when the condition holds for the
    /// row.
    /// </summary>
    internal class UIRowFormat : UIElementFormat
    {
        public Func<UIRow, bool> Condition { get; }

        public UIRowFormat(Func<UIRow, bool> condition, string conditionExpression) : base(conditionExpression)
        {
            Condition = condition ?? throw new ArgumentNullException(nameof(condition));
        }

        public Action<UIRow> CreateFormatter()
        {
            Action<UIRow> formatter = null;

            if (!Color.IsDefault)
            {
                var color = Color;
                formatter += s => s.Color = color;
            }
            if (!BackgroundColor.IsDefault)
            {
                var backColor = BackgroundColor;
                formatter += s => s.BackgroundColor = backColor;
            }
            if (!Font.IsDefault)
            {
                var font = Font;
                formatter += s => s.Font = font;
            }

            // Null when no style differs from the default, so the builder's row formatter stays
            // unchanged.
            if (formatter == null)
                return null;

            var condition = Condition;
            return s =>
            {
                if (!condition(s))
                    return;

                formatter.Invoke(s);
            };
        }

        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// The type check keeps a row format from being equal to a cell format that has the same
        /// condition text and styles.
        /// </summary>
        public override bool Equals(object obj) => base.Equals(obj) && obj is UIRowFormat;
    }
}
