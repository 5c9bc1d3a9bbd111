/*
 * A slider that exposes its double-based value, range and step as decimals for the edit-control
 * interfaces. Reading Value rounds to DecimalPlaces, and setting null moves the thumb to Minimum.
 * The constructor's handler snaps every new slider value to the nearest multiple of Increment.
 * When snapping changes the value, the handler reassigns it and returns, so ValueChanged is raised
 * once, by the second, already-snapped notification.
 */
using System;
using System.Globalization;
using FenraNix.UI.Components;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Editors;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Editors
{
    public class TrackBarEditControl : Slider, ITrackBarEditControl
    {
        private int _decimalPlaces;

        public event EventHandler ValueChanged;

        public IControlVisualController VisualController { get; }
        public new decimal? Value
        {
            get => Math.Round((decimal)base.Value, _decimalPlaces);
            // Null is not stored; it maps to Minimum, so Value never reads back as null.
            set => base.Value = (double)(value ?? Minimum);
        }
        object IEditControl.Value
        {
            get => Value;
            set => Value = value == null ? (decimal?)null : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }
        public new decimal Minimum
        {
            get => (decimal)base.Minimum;
            set => base.Minimum = (double)value;
        }
        public new decimal Maximum
        {
            get => (decimal)base.Maximum;
            set => base.Maximum = (double)value;
        }
        public decimal Increment { get; set; } = 1;
        public bool AllowNull { get; set; }
        public int DecimalPlaces
        {
            get => _decimalPlaces;
            set => _decimalPlaces = value;
        }
        public object Unit { get; set; }
        public IDisplayProvider UnitDisplayProvider { get; set; }
        public string Placeholder { get; set; }
        public bool ReadOnly
        {
            get => !IsEnabled;
            set => IsEnabled = !value;
        }

        public TrackBarEditControl()
        {
            VisualController = new XamFormsControlInfo(this);
            base.ValueChanged += (s, e) =>
            {
                // An Increment of zero or less turns snapping off, and every slider change is
                // reported directly.
                if (Increment > 0)
                {
                    // Multiples are counted from zero, not from Minimum. Example: with Increment
                    // 0.5 and a raw value of 1.3, round(2.6) is 3, and 3 times 0.5 gives 1.5. That
                    // differs from 1.3, so base.Value becomes 1.5 and this handler runs again with
                    // 1.5, which passes and raises ValueChanged.
                    var stepped = Math.Round((decimal)e.NewValue / Increment) * Increment;
                    if ((double)stepped != e.NewValue)
                    {
                        base.Value = (double)stepped;
                        return;
                    }
                }
                ValueChanged?.Invoke(this, EventArgs.Empty);
            };
        }
    }
}
