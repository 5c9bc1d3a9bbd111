/*
 * Marks a property as numeric, with a unit, view type, decimal places and minimum and maximum
 * limits. Several of these also have a sibling string naming a property to read the value from. A
 * display provider for the unit can come from a type that is created on demand.
 */
using System;
using System.ComponentModel;
using FenraNix.Utils;
using FenraNix.UI.Components;
using FenraNix.UI.Design;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UINumericAttribute : UIDataTypeAttribute
    {
        #region Fields

        /// <summary>
        /// Null means decimal places were never set. In that case DecimalPlaces reads 0, and
        /// HasDecimalPlaces tells this default apart from an explicit 0.
        /// </summary>
        private int? _decimalPlaces;

        #endregion
        #region Properties

            // Unit

        public string Unit { get; set; }
        [RelatedProperty(typeof(string), Suffix = "Unit", IsOneWay = true)]
        public string UnitProperty { get; set; }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual Type UnitDisplayProviderType { get; set; }

            // View

        public virtual UINumericViewType ViewType { get; set; }
        public int DecimalPlaces { get => _decimalPlaces ?? 0; set => _decimalPlaces = value; }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool HasDecimalPlaces => _decimalPlaces != null;
        [RelatedProperty(typeof(int), Suffix = "DecimalPlaces", IsOneWay = true)]
        public string DecimalPlacesProperty { get; set; }

            // Limiters

        public object Minimum { get; set; }
        [RelatedProperty(RelatedPropertyTypeSource.RootProperty, Suffix = "Minimum", IsOneWay = true)]
        public string MinimumProperty { get; set; }

        /// <summary>
        /// The limits are typed as object because the constructors box either ints or doubles. For
        /// example, (0, 100) stores two ints and (0.0, 1.5) two doubles. Both limits stay null when
        /// not given.
        /// </summary>
        public object Maximum { get; set; }
        [RelatedProperty(RelatedPropertyTypeSource.RootProperty, Suffix = "Maximum", IsOneWay = true)]
        public string MaximumProperty { get; set; }

        #endregion
        #region Constructors

        public UINumericAttribute() { }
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

        #endregion
        #region Methods

        public virtual IDisplayProvider GetUnitDisplayProvider()
        {
            // Each call creates a new provider through the type's parameterless constructor; with
            // no type set, it returns null.
            return UnitDisplayProviderType != null ? (IDisplayProvider)Activator.CreateInstance(UnitDisplayProviderType) : null;
        }

        #endregion
    }
}
