/*
 * Every color here is an expression-bodied property, so each read goes back to StyleColors and
 * recomputes any shade instead of caching it. A change made through StyleColors therefore shows up
 * on the next read.
 */
using ELMEVEX.UI;

namespace Allaren
{
    /// <summary>
    /// The app's colors: the theme's named colors, and the shades of them that the app's screens use.
    /// </summary>
    public static class AppColors
    {
        public static StyleColor PrimaryColor => StyleColors.Primary;
        public static StyleColor SecondaryColor => StyleColors.Secondary;
        public static StyleColor Success => StyleColors.Success;
        public static StyleColor Danger => StyleColors.Danger;
        public static StyleColor Warning => StyleColors.Warning;
        public static StyleColor Info => StyleColors.Info;

        public static StyleColor Blue => StyleColors.Blue;
        public static StyleColor Red => StyleColors.Red;
        /// <summary>
        /// Darker and Lighter take an amount. The dark and light shades use 20, and LighterGrey
        /// doubles it to 40 for a paler grey than LightGrey.
        /// </summary>
        public static StyleColor DarkRed => StyleColors.Red.Darker(20);
        public static StyleColor Green => StyleColors.Green;
        public static StyleColor DarkGreen => StyleColors.Green.Darker(20);
        public static StyleColor Indigo => StyleColors.Indigo;
        public static StyleColor LightIndigo => StyleColors.Indigo.Lighter(20);
        public static StyleColor DarkGrey => StyleColors.Gray.Darker(20);
        public static StyleColor LightGrey => StyleColors.Gray.Lighter(20);
        public static StyleColor LighterGrey => StyleColors.Gray.Lighter(40);
    }
}
