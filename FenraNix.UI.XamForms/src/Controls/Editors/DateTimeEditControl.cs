/*
 * Builds a date-and-time editor from a DatePicker and a TimePicker placed side by side, with Value
 * holding the combined DateTime. Changes flow both ways: setting Value writes the date and the
 * time into the pickers under the _updating flag, and a change in either picker combines them
 * again into Value. Precision chooses which pickers are visible.
 */
using System;
using FenraNix.UI.Annotations;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Editors;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Editors
{
    public class DateTimeEditControl : StackLayout, IDateTimeEditControl
    {
        private readonly DatePicker _date;
        private readonly TimePicker _time;
        private DateTime? _value;
        private UIDateTimeType _precision;
        private bool _updating;

        public event EventHandler ValueChanged;

        public IControlVisualController VisualController { get; }
        public DateTime? Value
        {
            get => _value;
            set
            {
                if (_value == value)
                    return;

                _value = value;
                if (value.HasValue)
                {
                    // Without the flag, writing the date would raise DateSelected and set Value
                    // from the new date and the old time before the time is written.
                    _updating = true;
                    _date.Date = value.Value.Date;
                    _time.Time = value.Value.TimeOfDay;
                    _updating = false;
                }
                // A null value leaves both pickers showing their last values.
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        object IEditControl.Value
        {
            get => Value;
            set => Value = (DateTime?)value;
        }
        public DateTime Minimum
        {
            get => _date.MinimumDate;
            // The limits apply only to the date picker.
            set => _date.MinimumDate = value;
        }
        public DateTime Maximum
        {
            get => _date.MaximumDate;
            set => _date.MaximumDate = value;
        }
        public bool AllowNull { get; set; }
        public UIDateTimeType Precision
        {
            get => _precision;
            set
            {
                _precision = value;
                _date.IsVisible = value != UIDateTimeType.Time;
                // The date is shown for every precision except Time, and the time only for
                // Default, DateTime and Time, so any other precision shows the date alone.
                _time.IsVisible = value == UIDateTimeType.Default || value == UIDateTimeType.DateTime || value == UIDateTimeType.Time;
            }
        }
        public bool ReadOnly
        {
            get => !IsEnabled;
            set => IsEnabled = !value;
        }

        public DateTimeEditControl()
        {
            VisualController = new XamFormsControlInfo(this);
            Orientation = StackOrientation.Horizontal;
            var fontSize = XamFormsPlatform.Instance.Type == XamFormsPlatformType.Ios ? 16 : 14;
            _date = new DatePicker { FontSize = fontSize };
            _time = new TimePicker { FontSize = fontSize };
            _date.DateSelected += (s, e) => OnPickersChanged();
            // Time changes are picked up through PropertyChanged, filtered to the Time property.
            _time.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == TimePicker.TimeProperty.PropertyName)
                    OnPickersChanged();
            };
            Children.Add(_date);
            Children.Add(_time);
        }

        private void OnPickersChanged()
        {
            if (!_updating)
                Value = _date.Date.Date + _time.Time;
        }
    }
}
