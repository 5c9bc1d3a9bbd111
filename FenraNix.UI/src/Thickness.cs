/*
 * Mutable value type holding left, top, right and bottom edge sizes; the one-value constructor
 * sets all four alike and Empty is all zeros.
 */
using System.Globalization;

namespace FenraNix.UI;

public struct Thickness
{
    public static readonly Thickness Empty = default;

    public double Left { get; set; }
    public double Top { get; set; }
    public double Right { get; set; }
    public double Bottom { get; set; }

    public Thickness(double all) : this(all, all, all, all)
    {
    }

    public Thickness(double left, double top, double right, double bottom)
    {
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
    }

    public override string ToString()
    {
        // Formats with the current culture, so 1.5 prints as 1,5 where the comma is the decimal
        // separator.
        return $"{{Left={Left.ToString(CultureInfo.CurrentCulture)},Top={Top.ToString(CultureInfo.CurrentCulture)},Right={Right.ToString(CultureInfo.CurrentCulture)},Bottom={Bottom.ToString(CultureInfo.CurrentCulture)}}}";
    }
}
