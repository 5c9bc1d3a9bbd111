namespace ELMEVEX.UI
{
    /// <summary>
    /// Provides <see cref="StyleColor"/>s for ELMEVEX's color themes.
    /// </summary>
    public static class StyleColors
    {
        /// <summary>
        /// Gets the "default" (no value) StyleColor.
        /// </summary>
        public static StyleColor Default => StyleColor.Default;

        /// <summary>
        /// Gets a flat white color constant.
        /// </summary>
        public static StyleColor White => new StyleColor("White");

        /// <summary>
        /// Gets a light color contnant.
        /// </summary>
        public static StyleColor Light => new StyleColor("Light");

        /// <summary>
        /// Gets a flat gray color constant.
        /// </summary>
        public static StyleColor Gray => new StyleColor("Gray");

        /// <summary>
        /// Gets a dark color constant.
        /// </summary>
        public static StyleColor Dark => new StyleColor("Dark");

        /// <summary>
        /// Gets a flat black color constant.
        /// </summary>
        public static StyleColor Black => new StyleColor("Black");

        /// <summary>
        /// Gets a blue color constant.
        /// </summary>
        public static StyleColor Blue => new StyleColor("Blue");

        /// <summary>
        /// Gets a indigo color constant.
        /// </summary>
        public static StyleColor Indigo => new StyleColor("Indigo");

        /// <summary>
        /// Gets a purple color constant.
        /// </summary>
        public static StyleColor Purple => new StyleColor("Purple");

        /// <summary>
        /// Gets a pink color constant.
        /// </summary>
        public static StyleColor Pink => new StyleColor("Pink");

        /// <summary>
        /// Gets a red color constant.
        /// </summary>
        public static StyleColor Red => new StyleColor("Red");

        /// <summary>
        /// Gets an orange color constant.
        /// </summary>
        public static StyleColor Orange => new StyleColor("Orange");

        /// <summary>
        /// Gets a yellow color constant.
        /// </summary>
        public static StyleColor Yellow => new StyleColor("Yellow");

        /// <summary>
        /// Gets a green color constant.
        /// </summary>
        public static StyleColor Green => new StyleColor("Green");

        /// <summary>
        /// Gets a teal color constant.
        /// </summary>
        public static StyleColor Teal => new StyleColor("Teal");

        /// <summary>
        /// Gets a cyan color constant.
        /// </summary>
        public static StyleColor Cyan => new StyleColor("Cyan");

        /// <summary>
        /// Gets the primary theme color: a strong action color.
        /// </summary>
        public static StyleColor Primary => new StyleColor("Primary");

        /// <summary>
        /// Gets the secondary theme color: a secondary action color.
        /// </summary>
        public static StyleColor Secondary => new StyleColor("Secondary");

        /// <summary>
        /// Gets the success theme color: a successful action that might need the user's attention.
        /// </summary>
        public static StyleColor Success => new StyleColor("Success");

        /// <summary>
        /// Gets the danger theme color: a dangerous action which requires the user's attention.
        /// </summary>
        public static StyleColor Danger => new StyleColor("Danger");

        /// <summary>
        /// Gets the warning theme color: important information which requires the user's attention.
        /// </summary>
        public static StyleColor Warning => new StyleColor("Warning");

        /// <summary>
        /// Gets the info theme color: informational text.
        /// </summary>
        public static StyleColor Info => new StyleColor("Info");

        /// <summary>
        /// The color that shows a data (validation) state.
        /// </summary>
        public static StyleColor DataStateColor(FenraNix.UI.Components.DataStateType type)
        {
            switch (type)
            {
                case FenraNix.UI.Components.DataStateType.Success: return Success;
                case FenraNix.UI.Components.DataStateType.Information: return Info;
                case FenraNix.UI.Components.DataStateType.Warning: return Warning;
                case FenraNix.UI.Components.DataStateType.None: return Default;
                default: return Danger;
            }
        }

        /// <summary>
        /// Gets a color from the pastel color cycle.
        /// </summary>
        /// <param name="pastelColorNumber">A parameter from 0 to 1 selecting the color ranging from Red to Violet</param>
        public static StyleColor Pastel(double pastelColorNumber)
        {
            return StyleColor.FromHsb(pastelColorNumber, 1, 0.75);
        }
    }
}
