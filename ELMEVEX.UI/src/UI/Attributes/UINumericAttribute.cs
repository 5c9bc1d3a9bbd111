/*
 * Data-type attribute, at most one per property, that describes a numeric editor: unit, view type,
 * decimal places and bounds, each given as a fixed value or by property name, plus an optional
 * unit display provider type.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class UINumericAttribute : UIDataTypeAttribute
    {
        [Obsolete("Use UIRelatedProperties instead")]
        public bool UseRelatedProperties { get; set; }

        public string Unit { get; set; }

        public string UnitProperty { get; set; }

        public virtual Type UnitDisplayProviderType { get; set; }

        public virtual UINumericViewType ViewType { get; set; }

        /// <summary>
        /// Starts at -1 rather than 0.
        /// </summary>
        public int DecimalPlaces { get; set; } = -1;

        public string DecimalPlacesProperty { get; set; }

        public object Minimum { get; set; }

        public string MinimumProperty { get; set; }

        public object Maximum { get; set; }

        public string MaximumProperty { get; set; }

        public UINumericAttribute()
        {
        }

        /// <summary>
        /// The bounds are boxed as int here and as double in the next constructor, so readers of
        /// Minimum and Maximum see the runtime type that was passed.
        /// </summary>
        public UINumericAttribute(int minimum, int maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public UINumericAttribute(double minimum, double maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        /// <summary>
        /// Returns null without a type; otherwise it creates a new instance on each call.
        /// </summary>
        public virtual IDisplayProvider GetUnitDisplayProvider() =>
            UnitDisplayProviderType != null ? (IDisplayProvider)Activator.CreateInstance(UnitDisplayProviderType) : null;
    }
}
