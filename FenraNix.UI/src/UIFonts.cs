/*
 * Exposes named text styles as UIFont values built from a fixed style name, and hides the class
 * from editor completion.
 */
using System.ComponentModel;

namespace FenraNix.UI
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class UIFonts
    {
        /// <summary>
        /// Each read of any of these properties constructs a new UIFont, so two reads of the same
        /// property give two separate instances, and changing one does not change the other.
        /// </summary>
        public static UIFont Display1 => new UIFont("Display1");
        public static UIFont Display2 => new UIFont("Display2");
        public static UIFont Display3 => new UIFont("Display3");
        public static UIFont Display4 => new UIFont("Display4");

        public static UIFont Headline1 => new UIFont("Headline1");
        public static UIFont Headline2 => new UIFont("Headline2");
        public static UIFont Headline3 => new UIFont("Headline3");
        public static UIFont Headline4 => new UIFont("Headline4");
        public static UIFont Headline5 => new UIFont("Headline5");
        public static UIFont Headline6 => new UIFont("Headline6");

        public static UIFont Subtitle1 => new UIFont("Subtitle1");
        public static UIFont Subtitle2 => new UIFont("Subtitle2");
    }
}
