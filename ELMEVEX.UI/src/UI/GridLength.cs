namespace ELMEVEX.UI
{
    /// <summary>
    /// Required to create a GridLength that is equal to GridLength.Star.
    /// </summary>
    public struct GridLength
    {
        /// <summary>
        /// Gets a new <c>GridLength</c> with type <see cref="GridUnitType.Auto"/> and value 1.0.
        /// </summary>
        public static readonly GridLength Auto = new GridLength(GridUnitType.Auto, 1);

        /// <summary>
        /// Gets the <c>GridLength</c> with type <see cref="GridUnitType.Fill"/> (to fill available space) and value 1.0.
        /// </summary>
        public static readonly GridLength Star = new GridLength(GridUnitType.Fill, 1);


        /// <summary>
        /// Gets the unit type of this grid length.
        /// </summary>
        public GridUnitType UnitType { get; }

        /// <summary>
        /// Gets the grid length value.
        /// </summary>
        public double Value { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridLength"/> structure.
        /// </summary>
        /// <param name="unitType">The unit type to be passed to the <see cref="UnitType"/> property.</param>
        /// <param name="value">The value to be passed to the <see cref="Value"/> property.</param>
        public GridLength(GridUnitType unitType, double value)
        {
            UnitType = unitType;
            Value = value;
        }

        /// <summary>
        /// Determines a human-readable string value of this instance.
        /// </summary>
        /// <returns>A string value of this instance.</returns>
        public override string ToString()
        {
            return $"Unit = {UnitType}, Value = {Value}";
        }
    }
}
