using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace ELMEVEX.UI
{
    /// <summary>
    /// Describes the pixel thickness of a border on each of the four sides of a rectangle. Also can be used to specify the width values around the inside edge of a rectangle or the widths values around the outside edge of a rectangle.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
    public struct Thickness
    {
        /// <summary>
        /// Gets a Thickness structure that has all its values set to zero.
        /// </summary>
        public static readonly Thickness Empty;

        /// <summary>
        /// Gets or sets the width of the left side of a bounding rectangle.
        /// </summary>
        public double Left { get; set; }
        /// <summary>
        /// Gets or sets the width of the top side of a bounding rectangle.
        /// </summary>
        public double Top { get; set; }
        /// <summary>
        /// Gets or sets the width of the right side of a bounding rectangle.
        /// </summary>
        public double Right { get; set; }
        /// <summary>
        /// Gets or sets the width of the bottom side of a bounding rectangle.
        /// </summary>
        public double Bottom { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Thickness"/> structure that has the specified uniform length on each side.
        /// </summary>
        /// <param name="all">The uniform length applied to all four sides of the bounding rectangle.</param>
        public Thickness(double all)
        {
            Left = Top = Right = Bottom = all;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Thickness"/> structure that has specific lengths (supplied as a <see cref="double" />) applied to each side of the rectangle.
        /// </summary>
        /// <param name="left">The thickness for the left side of the rectangle.</param>
        /// <param name="top">The thickness for the upper side of the rectangle.</param>
        /// <param name="right">The thickness for the right side of the rectangle.</param>
        /// <param name="bottom">The thickness for the bottom side of the rectangle.</param>
        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        /// <summary>
        /// Returns a human-readable string value of this instance.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{{Left={0},Top={1},Right={2},Bottom={3}}}",
                Left.ToString(CultureInfo.CurrentCulture),
                Top.ToString(CultureInfo.CurrentCulture),
                Right.ToString(CultureInfo.CurrentCulture),
                Bottom.ToString(CultureInfo.CurrentCulture));
        }
    }
}
