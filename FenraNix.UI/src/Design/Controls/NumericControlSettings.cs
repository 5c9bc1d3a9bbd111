/*
 * Settings for a numeric edit control: unit, decimal places, minimum and maximum, each either
 * fixed or read per component from a model property, plus a formatter that applies them to
 * displayed values.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class NumericControlSettings : UIControlSettings
    {
        public UINumericViewType ViewType { get; set; }

        /// <summary>
        /// True when any of the three unit sources is set, including a display provider with no
        /// unit text.
        /// </summary>
        public bool HasUnit => !string.IsNullOrEmpty(Unit) || UnitMember != null || UnitDisplayProvider != null;
        public string Unit { get; set; }
        public IPropertyDescriptor UnitMember { get; set; }
        public IDisplayProvider UnitDisplayProvider { get; set; }

        public decimal Increment { get; set; } = 1M;
        public int DecimalPlaces { get; set; }
        public IPropertyDescriptor DecimalPlacesMember { get; set; }

        public object Minimum { get; set; }
        public IPropertyDescriptor MinimumMember { get; set; }
        public object Maximum { get; set; }
        public IPropertyDescriptor MaximumMember { get; set; }

        public bool AllowNull { get; set; }

        protected internal override bool IsEdit() => true;
        protected internal override System.Func<object, object, string> CreateCustomFormatter()
        {
            // The formatter reads these settings each time it runs. For each component, an int
            // from DecimalPlacesMember overrides DecimalPlaces (any other value falls back),
            // UnitMember replaces Unit, and UnitDisplayProvider then maps whichever unit resulted.
            // With DecimalPlaces 2 and a member returning 4, the value is formatted with 4 places.
            return (component, value) =>
            {
                var decimalPlaces = DecimalPlaces;
                var unit = Unit;

                if (DecimalPlacesMember?.Getter(component) is int cDecimalPlaces)
                    decimalPlaces = cDecimalPlaces;
                if (UnitMember != null)
                    unit = UnitMember.Getter(component)?.ToString();
                if (UnitDisplayProvider != null)
                    unit = UnitDisplayProvider.GetName(unit);

                return ColumnDescriptorHelper.FormatNumeric(value, decimalPlaces, unit);
            };
        }
    }
}
