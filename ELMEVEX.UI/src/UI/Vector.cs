namespace ELMEVEX.UI
{
    /// <summary>
    /// Describes front-end coordinates (or more loosely just amounts) in a two-dimensional coordinate space.
    /// </summary>
    public struct Vector
    {
        /// <summary>
        /// Gets or sets the length of this vector in the X-axis.
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Gets or sets the length of this vector in the y-axis.
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Vector"/> structure with the specified coordinate values for <see cref="X"/> and <see cref="Y"/>.
        /// </summary>
        public Vector(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}
