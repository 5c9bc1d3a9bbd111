/*
 * A text entry that edits a nullable decimal and keeps Value and Text in step in both directions.
 * Setting Value clamps it into Minimum..Maximum, or turns null into 0 clamped into that range when
 * AllowNull is false. It then writes the value back as text with DecimalPlaces digits in the
 * current culture. Typing parses the text in the same culture, rounds it, and routes it through
 * the same setter. The _updating flag stops that text write from being parsed again.
 */
using System;
using System.Globalization;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.Controls.Editors;

namespace FenraNix.UI.XamForms.Controls.Editors
{
    public class NumericEditControl : EntryControl, INumericEditControl
    {
        private decimal? _value;
        private int _decimalPlaces;
        /// <summary>
        /// True only while the Value setter writes Text, so the TextChanged handler ignores its own
        /// echo.
        /// </summary>
        private bool _updating;

        public event EventHandler ValueChanged;

        public decimal? Value
        {
            get => _value;
            set
            {
                // Example: with Minimum 0 and Maximum 10, a value of 15 becomes 10. Null stays
                // null only when AllowNull is set; otherwise it becomes 0 clamped into the range,
                // e.g. 5 when Minimum is 5.
                if (value.HasValue)
                    value = Math.Min(Math.Max(value.Value, Minimum), Maximum);
                else if (!AllowNull)
                    value = Math.Min(Math.Max(0, Minimum), Maximum);
                if (_value == value)
                    return;

                _value = value;
                _updating = true;
                // Formatting uses the current culture, the same one the TextChanged parser uses,
                // so the written text parses back to the same value.
                Text = value?.ToString("F" + _decimalPlaces, CultureInfo.CurrentCulture);
                _updating = false;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        object IEditControl.Value
        {
            get => Value;
            // Untyped values are converted with the invariant culture, unlike typed text, which is
            // parsed with the current culture.
            set => Value = value == null ? (decimal?)null : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }
        public decimal Minimum { get; set; } = decimal.MinValue;
        public decimal Maximum { get; set; } = decimal.MaxValue;
        public decimal Increment { get; set; } = 1;
        public bool AllowNull { get; set; }
        public int DecimalPlaces
        {
            get => _decimalPlaces;
            set
            {
                _decimalPlaces = value;
                Keyboard = value > 0 ? UIKeyboard.Numeric : UIKeyboard.Number;
            }
        }
        public object Unit { get; set; }
        public IDisplayProvider UnitDisplayProvider { get; set; }
        public bool ReadOnly
        {
            get => !IsEnabled;
            set => IsEnabled = !value;
        }

        public NumericEditControl()
        {
            Keyboard = UIKeyboard.Number;
            TextChanged += (s, e) =>
            {
                if (_updating)
                    return;
                // Blank text goes through the setter as null, so it is kept or reset according to
                // AllowNull. Text that does not parse leaves Value untouched. Parsed numbers are
                // rounded with Math.Round's default to-even rule, e.g. 2.345 with two places
                // becomes 2.34. If the value changed, the setter then rewrites the text in its
                // formatted form, e.g. 2.3 becomes 2.30.
                if (string.IsNullOrWhiteSpace(e.NewTextValue))
                    Value = null;
                else if (decimal.TryParse(e.NewTextValue, NumberStyles.Number, CultureInfo.CurrentCulture, out var number))
                    Value = Math.Round(number, _decimalPlaces);
            };
        }
    }
}
