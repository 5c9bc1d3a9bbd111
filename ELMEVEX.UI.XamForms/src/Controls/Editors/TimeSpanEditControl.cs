/*
 * Turns a TimePicker into a time-span editor that keeps Time within Minimum and Maximum.
 * OnPropertyChanged checks each Time change: an out-of-range value is replaced with the clamped
 * one, and the change notification and ValueChanged are raised only for the clamped value.
 * Precision is kept entirely in the Format string, which is written by RefreshPrecision and parsed
 * back by the Precision getter.
 */
using System;
using System.Runtime.CompilerServices;
using FenraNix.UI.Annotations;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Editors;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Controls.Editors
    {
    public class TimeSpanEditControl : TimePicker, ITimeSpanEditControl
        {
        #region Fields
        private readonly IControlLayout m_controlInfo;
        /// <summary>
        /// Both bounds start at TimeSpan.Zero, so Minimum &gt;= Maximum holds and no clamping
        /// happens until a real range is set.
        /// </summary>
        private TimeSpan _minimum;
        private TimeSpan _maximum;
        #endregion

        public TimeSpanEditControl()
            {
            m_controlInfo = new XamFormsControlInfo(this);
            // Starts with the "HH:mm" format.
            RefreshPrecision(UITimeSpanPrecision.Minutes);
            }

        public event EventHandler ValueChanged;


        #region ITimeSpanEditControl
        object IEditControl.Value
            {
            get { return Value; }
            set { Value = (TimeSpan?)value; }
            }
        bool IControlWithReadOnly.ReadOnly
            {
            get { return !IsEnabled; }
            set { IsEnabled = !value; }
            }

        public new TimeSpan? Value
            {
            get { return Time; }
            // Null is replaced by Minimum, so Value never reads back null after this setter runs.
            set { Time = value.HasValue ? CorrectValue(value.Value) : Minimum; }
            }
        public TimeSpan Minimum
            {
            get { return _minimum; }
            set
                {
                if (_minimum != value)
                    {
                    _minimum = value;
                    // Re-clamps the current Time, but only if the range is valid. Setting Minimum
                    // to 06:00 while Maximum is still zero leaves Time alone until Maximum is set.
                    Time = CorrectValue(Time);
                    }
                }
            }
        public TimeSpan Maximum
            {
            get { return _maximum; }
            set
                {
                if (_maximum != value)
                    {
                    _maximum = value;
                    Time = CorrectValue(Time);
                    }
                }
            }

        public bool AllowNull { get; set; }

        public UITimeSpanPrecision Precision
            {
            get
                {
                string format = Format;
                // A null Format counts as Minutes. Any ending other than fff, ss or mm counts as
                // Hour. For example, "HH:mm:ss" gives Seconds.
                return
                    format == null ? UITimeSpanPrecision.Minutes :
                    format.EndsWith("fff") ? UITimeSpanPrecision.Millisecond :
                    format.EndsWith("ss") ? UITimeSpanPrecision.Seconds :
                    format.EndsWith("mm") ? UITimeSpanPrecision.Minutes :
                    UITimeSpanPrecision.Hour;
                }
            set
                {
                RefreshPrecision(value);
                }
            }

        public object Tag { get; set; }

        public IControlVisualController VisualController => m_controlInfo;

        public IControlLayout GetControlInfo()
            {
            return m_controlInfo;
            }
        #endregion

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
            if (propertyName == TimeProperty.PropertyName)
                {
                TimeSpan corrected = CorrectValue(Time);
                if (Time != corrected)
                    {
                    // Reassigning Time runs this method again with the in-range value, which then
                    // raises ValueChanged. Returning here keeps the out-of-range value from
                    // reaching ValueChanged and base.OnPropertyChanged.
                    Time = corrected;
                    return;
                    }
                ValueChanged?.Invoke(this, EventArgs.Empty);
                }

            base.OnPropertyChanged(propertyName);
            }

        private void RefreshPrecision(UITimeSpanPrecision precision)
            {
            Format =
                precision == UITimeSpanPrecision.Millisecond ? "HH:mm:ss.fff" :
                precision == UITimeSpanPrecision.Seconds ? "HH:mm:ss" :
                precision == UITimeSpanPrecision.Minutes ? "HH:mm" :
                "HH";
            }
        private TimeSpan CorrectValue(TimeSpan value)
            {
            // An empty or inverted range, including the zero defaults, disables clamping. With
            // 08:00 to 17:00, an input of 18:30 becomes 17:00 and 07:15 becomes 08:00.
            if (Minimum >= Maximum)
                return value;

            return
                value < Minimum ? Minimum :
                value > Maximum ? Maximum :
                value;
            }
        }
    }
