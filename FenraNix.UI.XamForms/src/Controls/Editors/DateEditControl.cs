/*
 * Adapts a Xamarin.Forms DatePicker to a nullable date editor. Value keeps the date with its time
 * removed, and picking a date in the control sets Value, which raises ValueChanged.
 */
using System;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Editors;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Editors
{
    public class DateEditControl : DatePicker, IDateEditControl
    {
        private DateTime? _value;

        public event EventHandler ValueChanged;

        public IControlVisualController VisualController { get; }
        public DateTime? Value
        {
            get => _value;
            set
            {
                if (_value == value)
                    return;

                _value = value?.Date;
                // A null value clears _value but leaves the picker showing its last date, because
                // DatePicker.Date cannot be null.
                if (value.HasValue)
                    Date = value.Value.Date;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        object IEditControl.Value
        {
            get => Value;
            // Null gives null; an object that is not a DateTime makes the cast throw.
            set => Value = (DateTime?)value;
        }
        public DateTime Minimum
        {
            get => MinimumDate;
            set => MinimumDate = value;
        }
        public DateTime Maximum
        {
            get => MaximumDate;
            set => MaximumDate = value;
        }
        public bool AllowNull { get; set; }
        public bool ReadOnly
        {
            get => !IsEnabled;
            // Read-only disables the whole picker.
            set => IsEnabled = !value;
        }

        public DateEditControl()
        {
            VisualController = new XamFormsControlInfo(this);
            FontSize = XamFormsPlatform.Instance.Type == XamFormsPlatformType.Ios ? 16 : 14;
            DateSelected += (s, e) => Value = e.NewDate;
        }
    }
}
