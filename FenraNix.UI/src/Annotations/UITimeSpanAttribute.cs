/*
 * Marks a property as time-span data. The span type is set by the constructor, and Precision
 * defaults to Minutes through its initializer. The obsolete ShowSeconds maps onto Precision.
 */
using System;
using System.ComponentModel;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UITimeSpanAttribute : UIDataTypeAttribute
    {
        public UITimeSpanType TimeSpanType { get; }

        [DefaultValue(UITimeSpanPrecision.Minutes)]
        public UITimeSpanPrecision Precision { get; set; } = UITimeSpanPrecision.Minutes;

        public UITimeSpanAttribute() { }
        public UITimeSpanAttribute(UITimeSpanType timeSpanType) => TimeSpanType = timeSpanType;

        #region Obsolete

        /// <summary>
        /// The "true" argument to Obsolete makes any use a compile error. The getter is true only
        /// for Seconds, so other precisions read as false. The setter maps false to Minutes.
        /// </summary>
        [Obsolete("Use Precision instead.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShowSeconds
        {
            get => Precision == UITimeSpanPrecision.Seconds;
            set => Precision = (value ? UITimeSpanPrecision.Seconds : UITimeSpanPrecision.Minutes);
        }

        #endregion
    }
}
