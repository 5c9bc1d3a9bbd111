/*
 * Data-type attribute for a time span property: a kind fixed at construction and a precision that
 * defaults to minutes.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Property)]
    public class UITimeSpanAttribute : UIDataTypeAttribute
    {
        public UITimeSpanAttribute(UITimeSpanType timeSpanType)
        {
            TimeSpanType = timeSpanType;
        }

        public UITimeSpanType TimeSpanType { get; private set; }

        public UITimeSpanPrecision Precision { get; set; } = UITimeSpanPrecision.Minutes;

        /// <summary>
        /// Maps onto Precision: true sets Seconds and false sets Minutes, and it reads true only
        /// for Seconds.
        /// </summary>
        [Obsolete("Use Precision instead.")]
        public bool ShowSeconds
        {
            get => Precision == UITimeSpanPrecision.Seconds;
            set => Precision = value ? UITimeSpanPrecision.Seconds : UITimeSpanPrecision.Minutes;
        }
    }
}
