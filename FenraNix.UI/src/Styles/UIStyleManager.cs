/*
 * Turns symbolic colors and fonts, named by the "@" constants, into concrete values. Static fields
 * offer ready-made symbolic UIColor and UIFont values, and the constructor seeds private fallback
 * tables with a default palette and type scale. ResolveColor and ResolveFont first ask the current
 * theme of the platform's theme manager. They use the fallback tables only when the theme has no
 * entry, then layer the requested value's own modifications or style overrides on the result.
 */
using System;
using System.Collections.Generic;
using FenraNix.Utils;

namespace FenraNix.UI.Styles
{
    public class UIStyleManager
    {
        public const string PrimaryColorName = "@primary";
        public const string DarkPrimaryColorName = "@primary-dark";
        public const string LightPrimaryColorName = "@primary-light";
        public const string TextColorName = "@text";
        public const string AccentColorName = "@accent";
        public const string PrimaryTextColorName = "@primary-text";
        public const string SecondaryTextColorName = "@secondary-text";
        public const string DividerColorName = "@divider";
        public const string LinkColorName = "@link";
        public const string BackgroundColorName = "@background";
        public const string ModalBackgroundColorName = "@modal-background";

        public const string Display4FontName = "@display4";
        public const string Display3FontName = "@display3";
        public const string Display2FontName = "@display2";
        public const string Display1FontName = "@display1";
        public const string HeadlineFontName = "@headline";
        public const string TitleFontName = "@title";
        public const string SubheadingFontName = "@subheading";
        public const string Body2FontName = "@body2";
        public const string Body1FontName = "@body1";
        public const string CaptionFontName = "@caption";
        public const string ButtonFontName = "@button";

        /// <summary>
        /// ResolveColor looks these up by Name, so the "@" constants above are the keys a theme
        /// must register to override them.
        /// </summary>
        public static readonly UIColor PrimaryColor = new UIColor(PrimaryColorName);
        public static readonly UIColor DarkPrimaryColor = new UIColor(DarkPrimaryColorName);
        public static readonly UIColor LightPrimaryColor = new UIColor(LightPrimaryColorName);
        public static readonly UIColor TextColor = new UIColor(TextColorName);
        public static readonly UIColor AccentColor = new UIColor(AccentColorName);
        public static readonly UIColor PrimaryTextColor = new UIColor(PrimaryTextColorName);
        public static readonly UIColor SecondaryTextColor = new UIColor(SecondaryTextColorName);
        public static readonly UIColor DividerColor = new UIColor(DividerColorName);
        public static readonly UIColor LinkColor = new UIColor(LinkColorName);
        public static readonly UIColor BackgroundColor = new UIColor(BackgroundColorName);
        public static readonly UIColor ModalBackgroundColor = new UIColor(ModalBackgroundColorName);

        public static readonly UIFont Display4Font = new UIFont(Display4FontName);
        public static readonly UIFont Display3Font = new UIFont(Display3FontName);
        public static readonly UIFont Display2Font = new UIFont(Display2FontName);
        public static readonly UIFont Display1Font = new UIFont(Display1FontName);
        public static readonly UIFont HeadlineFont = new UIFont(HeadlineFontName);
        public static readonly UIFont TitleFont = new UIFont(TitleFontName);
        public static readonly UIFont SubheadingFont = new UIFont(SubheadingFontName);
        public static readonly UIFont Body2Font = new UIFont(Body2FontName);
        public static readonly UIFont Body1Font = new UIFont(Body1FontName);
        public static readonly UIFont CaptionFont = new UIFont(CaptionFontName);
        /// <summary>
        /// Unlike its neighbours, BoldFont is not built from a name constant and gets no entry in
        /// the fallback font table.
        /// </summary>
        public static readonly UIFont BoldFont = UIFont.Bold;
        public static readonly UIFont ButtonFont = new UIFont(ButtonFontName);

        /// <summary>
        /// These fallback tables are consulted after the current theme. They use the default,
        /// case-sensitive key comparison, whereas UITheme's tables ignore case.
        /// </summary>
        private readonly Dictionary<string, UIColor> _knownColors = new Dictionary<string, UIColor>();
        private readonly Dictionary<string, UIFont> _knownFonts = new Dictionary<string, UIFont>();
        private readonly UIPlatform _platform;

        internal UIColor DefaultColor { get; set; }
        internal UIFont DefaultFont { get; set; }


        public UIStyleManager(UIPlatform platform)
        {
            _platform = platform ?? throw new ArgumentNullException(nameof(platform));

            RegisterKnownFont(Display4Font.Name, new UIFont(112, UIFontWeight.Light));
            RegisterKnownFont(Display3Font.Name, new UIFont(56, UIFontWeight.Regular));
            RegisterKnownFont(Display2Font.Name, new UIFont(45, UIFontWeight.Regular));
            RegisterKnownFont(Display1Font.Name, new UIFont(34, UIFontWeight.Regular));
            RegisterKnownFont(HeadlineFont.Name, new UIFont(24, UIFontWeight.Regular));
            RegisterKnownFont(TitleFont.Name, new UIFont(20, UIFontWeight.Medium));
            RegisterKnownFont(SubheadingFont.Name, new UIFont(16, UIFontWeight.Regular));
            RegisterKnownFont(Body2Font.Name, new UIFont(14, UIFontWeight.Medium));
            RegisterKnownFont(Body1Font.Name, new UIFont(14, UIFontWeight.Regular));
            RegisterKnownFont(CaptionFont.Name, new UIFont(12, UIFontWeight.Regular));
            RegisterKnownFont(ButtonFont.Name, new UIFont(14, UIFontWeight.Medium));

            RegisterKnownColor(DarkPrimaryColor.Name, UIColor.FromRgb(0x02, 0x88, 0xD1));
            RegisterKnownColor(PrimaryColor.Name, UIColor.FromRgb(0x03, 0xA9, 0xF4));
            RegisterKnownColor(LightPrimaryColor.Name, UIColor.FromRgb(0xB3, 0xE5, 0xFC));
            RegisterKnownColor(TextColor.Name, UIColor.FromRgb(0xFF, 0xFF, 0xFF));
            RegisterKnownColor(AccentColor.Name, UIColor.FromRgb(0xFF, 0xC1, 0x07));
            RegisterKnownColor(PrimaryTextColor.Name, UIColor.FromRgb(0x21, 0x21, 0x21));
            RegisterKnownColor(SecondaryTextColor.Name, UIColor.FromRgb(0x75, 0x75, 0x75));
            RegisterKnownColor(DividerColor.Name, UIColor.FromRgb(0xBD, 0xBD, 0xBD));
            RegisterKnownColor(LinkColor.Name, UIColor.FromRgb(0x02, 0x88, 0xD1));
            RegisterKnownColor(BackgroundColor.Name, UIColor.FromRgb(0xFA, 0xFA, 0xFA));
            RegisterKnownColor(ModalBackgroundColor.Name, UIColor.FromRgb(0xFA, 0xFA, 0xFA));
        }

        /// <summary>
        /// The order of checks matters. Default colors return untouched, and constant colors only
        /// get their pending modifications applied. Only named colors reach the theme and the
        /// fallback table; a name found in neither resolves to UIColor.Default, dropping any
        /// modifications.
        /// </summary>
        public UIColor ResolveColor(UIColor color)
        {
            if (color.IsDefault)
                return color;

            if (color.IsConstant)
                return (color.Modifications != UIColorModification.None) ? UIColor.Resolve(ref color) : color;

            if (color.Name == null)
                return UIColor.Default;

            // The current theme wins over the fallback table, so a theme entry for "@primary"
            // replaces the built-in value. When no theme has been set, CurrentTheme is the first
            // registered one, so this throws unless at least one theme is registered.
            var value = _platform.ThemeManager.CurrentTheme.ResolveColor(color.Name);
            if (value.IsDefault)
                if (!_knownColors.TryGetValue(color.Name, out value))
                    return UIColor.Default;

            // The requested color's modifications are layered, via UIColor.Resolve, onto whichever
            // constant the theme or the table supplied.
            return (color.Modifications != UIColorModification.None) ? UIColor.Resolve(ref value, ref color) : value;
        }
        /// <summary>
        /// Unnamed fonts are already concrete. Named fonts follow the same theme-then-table order
        /// as colors, but a name found in neither is returned as it is rather than replaced by a
        /// default.
        /// </summary>
        public UIFont ResolveFont(UIFont font)
        {
            if (font.Name == null)
                return font;

            var value = _platform.ThemeManager.CurrentTheme.ResolveFont(font.Name);
            if (!value.IsDefault)
                return ApplyFontCustomStyles(value, font);

            if (_knownFonts.TryGetValue(font.Name, out value))
                return ApplyFontCustomStyles(value, font);
            return font;
        }
        private UIFont ApplyFontCustomStyles(UIFont font, UIFont styles)
        {
            if (styles.Weight == default && styles.FontSize <= 0 && styles.IsItalic == null)
                return font;

            return new UIFont(font.Name,
                styles.FontSize > 0 ? styles.FontSize : font.FontSize,
                styles.Weight != default ? styles.Weight : font.Weight,
                styles.IsItalic ?? font.IsItalic);
        }

        /// <summary>
        /// Only constant colors are stored, because ResolveColor returns table entries without
        /// resolving them again. Registering a name twice keeps the last color.
        /// </summary>
        public void RegisterKnownColor(string name, UIColor color)
        {
            Guard.ArgumentNotNull(name, nameof(name));

            if (!color.IsConstant)
                throw new ArgumentException("Is not constant color.", nameof(color));

            _knownColors[name] = color;
        }
        /// <summary>
        /// Default fonts are ignored instead of stored, so they leave any earlier entry for the
        /// name in place.
        /// </summary>
        public void RegisterKnownFont(string name, UIFont font)
        {
            Guard.ArgumentNotNull(name, nameof(name));

            if (!font.IsDefault)
                _knownFonts[name] = font;
        }
    }
}
