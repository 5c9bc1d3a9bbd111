/*
 * Numeric editor contract with a nullable decimal Value, decimal Minimum, Maximum and Increment,
 * AllowNull, DecimalPlaces and Placeholder.
 */
using FenraNix.UI.Components;

namespace FenraNix.UI.Controls.Editors
{
    public interface INumericEditControl : IEditControl, IControl, IControlWithReadOnly
    {
        new decimal? Value { get; set; }
        decimal Minimum { get; set; }
        decimal Maximum { get; set; }
        decimal Increment { get; set; }
        bool AllowNull { get; set; }
        int DecimalPlaces { get; set; }
        /// <summary>
        /// Unit is untyped and sits next to its own UnitDisplayProvider.
        /// </summary>
        object Unit { get; set; }
        IDisplayProvider UnitDisplayProvider { get; set; }
        string Placeholder { get; set; }
    }
}
