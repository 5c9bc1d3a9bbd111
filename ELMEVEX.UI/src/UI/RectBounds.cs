namespace ELMEVEX.UI
{
    /// <summary>
    /// Describes rectangular front-end coordinates.
    /// </summary>
    public struct RectBounds
    {
        /// <summary>
        /// Gets or sets the x-coordinate of the upper-left corner of the rectangle.
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Gets or sets the y-coordinate of the upper-left corner of the rectangle.
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// Gets and sets the width of the rectangle.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Gets and sets the height of the rectangle.
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// Gets the size of the rectangle. Size makes sense only if other data, such as a point, offset, or delta, is defined externally.
        /// </summary>
        public Vector Size => new Vector(Width, Height);

        /// <summary>
        /// Initializes a new instance of the <see cref="RectBounds"/> structure.
        /// </summary>
        /// <param name="x">The horizontal position of the top left.</param>
        /// <param name="width">The width.</param>
        /// <param name="y">The vertical position of the top left.</param>
        /// <param name="height">The height.</param>
        public RectBounds(double x, double width, double y, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }
}
