/*
 * Combines two date editors and a button, all supplied by the caller, into one range editor; it
 * creates no controls and takes the visual controller of the given control. The range is held as a
 * DateTimeRange. Setting it writes the start date and the inclusive end date into the editors,
 * editing either date rebuilds a day-precision range relative to today, and the button offers
 * preset ranges in an action sheet. The _updating flag stops these two directions from feeding
 * back into each other.
 */
using System;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Common;
using FenraNix.UI.Controls.Editors;

namespace FenraNix.UI.XamForms.Controls.Editors
{
    /// <summary>
    /// A date range editor made of a start and an end date editor and a button that picks one of the usual ranges.
    /// The value is a range of days relative to today (the edited start and end), or the range picked.
    /// </summary>
    public class BindingDateTimeRangeEditControl : IDateTimeRangeEditControl
    {
        /// <summary>
        /// Each preset is a precision, an offset from the current unit and a length of one unit, in
        /// the same form that OnDatesChanged builds; for example (Day, -1, 1) is yesterday.
        /// </summary>
        private static readonly (string Caption, DateTimeRange Range)[] s_ranges =
        {
            ("Today", new DateTimeRange(DateTimePrecision.Day, 0, 1)),
            ("Yesterday", new DateTimeRange(DateTimePrecision.Day, -1, 1)),
            ("This week", new DateTimeRange(DateTimePrecision.Week, 0, 1)),
            ("Last week", new DateTimeRange(DateTimePrecision.Week, -1, 1)),
            ("This month", new DateTimeRange(DateTimePrecision.Month, 0, 1)),
            ("Last month", new DateTimeRange(DateTimePrecision.Month, -1, 1)),
            ("This year", new DateTimeRange(DateTimePrecision.Year, 0, 1)),
        };

        private readonly IDateEditControl _startControl;
        private readonly IDateEditControl _endControl;
        private DateTimeRange _value;
        private bool _updating;

        public event EventHandler ValueChanged;

        public IControlVisualController VisualController { get; }
        public DateTimeRange Value
        {
            get => _value;
            set
            {
                // Setting an equal range changes nothing and raises no event.
                if (_value == value)
                    return;

                _value = value;
                var (start, end) = value.GetInterval(DateTime.Today);
                // The editors raise ValueChanged on these assignments; the flag keeps that from
                // rebuilding the range out of half-updated dates.
                _updating = true;
                _startControl.Value = start;
                // The end editor shows the last day included, one day before the interval's end,
                // which matches the +1 in OnDatesChanged.
                _endControl.Value = end.AddDays(-1);
                _updating = false;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        object IEditControl.Value
        {
            get => Value;
            // Any value that is not a range, null included, becomes the default range.
            set => Value = value is DateTimeRange range ? range : default;
        }
        public DateTime Minimum
        {
            get => _startControl.Minimum;
            // Both editors share the limits; the getter reads them from the start editor.
            set => _startControl.Minimum = _endControl.Minimum = value;
        }
        public DateTime Maximum
        {
            get => _startControl.Maximum;
            set => _startControl.Maximum = _endControl.Maximum = value;
        }
        public bool ReadOnly
        {
            get => _startControl.ReadOnly;
            set => _startControl.ReadOnly = _endControl.ReadOnly = value;
        }

        public BindingDateTimeRangeEditControl(IControl control, IDateEditControl startControl, IDateEditControl endControl, IButtonControl rangeButton)
        {
            VisualController = control.VisualController;
            _startControl = startControl;
            _endControl = endControl;
            _startControl.ValueChanged += (s, e) => OnDatesChanged();
            _endControl.ValueChanged += (s, e) => OnDatesChanged();
            rangeButton.Click += RangeButton_Click;
        }

        private void OnDatesChanged()
        {
            // Ignores changes made by the Value setter and waits until both dates are set.
            if (_updating || _startControl.Value == null || _endControl.Value == null)
                return;

            var start = _startControl.Value.Value.Date;
            var end = _endControl.Value.Value.Date;
            // An end date before the start date is moved to the start, which gives a one-day
            // range.
            if (end < start)
                end = start;
            // For example, with today the 10th, a start on the 8th and an end on the 10th give an
            // offset of -2 and a length of 3 days.
            Value = new DateTimeRange(DateTimePrecision.Day, (start - DateTime.Today).Days, (end - start).Days + 1);
        }

        private async void RangeButton_Click(object sender, EventArgs e)
        {
            var captions = Array.ConvertAll(s_ranges, x => x.Caption);
            var caption = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet(null, FenraNix.UI.Platform.Resources.Strings.Cancel, null, captions);
            // A cancel or a dismissal returns a result that matches no caption, so the index is -1
            // and the value stays unchanged.
            var index = Array.IndexOf(captions, caption);
            if (index >= 0)
                Value = s_ranges[index].Range;
        }
    }
}
