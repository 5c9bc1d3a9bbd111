/*
 * Converts toolkit keyboards, thicknesses, grid units, colours, fonts and images to their
 * Xamarin.Forms counterparts and back. Colours and fonts are first resolved through the current
 * platform's StyleManager. Unmatched keyboards and units fall back to a default value.
 */
using System;
using ELMEVEX.Drawing;
using ELMEVEX.UI.Attributes;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms
{
    public static class XamFormsTypesConverter
    {
        public static Keyboard ToKeyboard(this UIKeyboard keyboard)
        {
            // UIKeyboard.Default and any value not listed map to Keyboard.Default.
            switch (keyboard)
            {
                case UIKeyboard.Plain: return Keyboard.Plain;
                case UIKeyboard.Text: return Keyboard.Text;
                case UIKeyboard.Email: return Keyboard.Email;
                case UIKeyboard.Url: return Keyboard.Url;
                case UIKeyboard.Numeric: return Keyboard.Numeric;
                case UIKeyboard.Telephone: return Keyboard.Telephone;
                case UIKeyboard.Chat: return Keyboard.Chat;
                default: return Keyboard.Default;
            }
        }

        public static UIKeyboard FromKeyboard(this Keyboard keyboard)
        {
            // Each named keyboard is compared in turn; a keyboard equal to none of them yields
            // UIKeyboard.Default.
            if (keyboard == Keyboard.Default)
                return UIKeyboard.Default;
            if (keyboard == Keyboard.Plain)
                return UIKeyboard.Plain;
            if (keyboard == Keyboard.Text)
                return UIKeyboard.Text;
            if (keyboard == Keyboard.Numeric)
                return UIKeyboard.Numeric;
            if (keyboard == Keyboard.Chat)
                return UIKeyboard.Chat;
            if (keyboard == Keyboard.Email)
                return UIKeyboard.Email;
            if (keyboard == Keyboard.Telephone)
                return UIKeyboard.Telephone;
            if (keyboard == Keyboard.Url)
                return UIKeyboard.Url;

            return UIKeyboard.Default;
        }

        /// <summary>
        /// Negative sides become 0 and fractions are truncated, so (-3, 2.7, 4, 0) becomes (0, 2,
        /// 4, 0).
        /// </summary>
        public static Xamarin.Forms.Thickness ToThickness(this Thickness thickness) => new Xamarin.Forms.Thickness((int)Math.Max(0, thickness.Left), (int)Math.Max(0, thickness.Top), (int)Math.Max(0, thickness.Right), (int)Math.Max(0, thickness.Bottom));

        public static Thickness FromThickness(this Xamarin.Forms.Thickness padding) => new Thickness(padding.Left, padding.Top, padding.Right, padding.Bottom);

        public static Xamarin.Forms.GridUnitType ToGridUnitType(this GridUnitType unit)
        {
            // Star also covers its alias Fill; Pixel and its aliases Absolute and Points fall
            // through to Absolute.
            switch (unit)
            {
                case GridUnitType.Auto: return Xamarin.Forms.GridUnitType.Auto;
                case GridUnitType.Star: return Xamarin.Forms.GridUnitType.Star;
                default: return Xamarin.Forms.GridUnitType.Absolute;
            }
        }

        public static GridUnitType FromGridUnitType(this Xamarin.Forms.GridUnitType unit)
        {
            switch (unit)
            {
                case Xamarin.Forms.GridUnitType.Star: return GridUnitType.Star;
                case Xamarin.Forms.GridUnitType.Auto: return GridUnitType.Auto;
                default: return GridUnitType.Pixel;
            }
        }


        public static Xamarin.Forms.Color ToColor(this StyleColor color)
        {
            if (color.IsDefault)
                return Xamarin.Forms.Color.Default;

            // Style-dependent colours are resolved to a concrete colour first; the ToArgb value is
            // then cast to unsigned for FromUint.
            if (!color.IsConstant)
                color = UIPlatform.Current.StyleManager.ResolveColor(color);

            return Xamarin.Forms.Color.FromUint((uint)color.ToArgb());
        }

        public static StyleColor FromColor(this Xamarin.Forms.Color color)
        {
            if (color == Xamarin.Forms.Color.Default)
                return StyleColor.Default;

            // Alpha is dropped and channels are truncated, so G 0.5 becomes 127.
            return StyleColor.FromRgb((int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255));
        }


        public static Xamarin.Forms.Font ToFont(this StyleFont font)
        {
            var xFont = Xamarin.Forms.Font.Default;
            // Each later step builds on the Font before it: a name replaces the default font, bold
            // replaces the attributes, and italic is OR-ed in after bold so both survive.
            font = UIPlatform.Current.StyleManager.ResolveFont(font);

            if (font.Name != null)
                xFont = Xamarin.Forms.Font.OfSize(font.Name, NamedSize.Default);
            if (font.FontSize > 0)
                xFont = xFont.WithSize(font.FontSize);
            if (font.Weight > FontWeightClass.Light)
                xFont = xFont.WithAttributes(FontAttributes.Bold);
            if (font.IsItalic == true)
                xFont = xFont.WithAttributes(xFont.FontAttributes | FontAttributes.Italic);
            // A font with size 0 takes the resolved Body1Font size when that size is positive; a
            // negative size is applied by neither branch.
            if (font.FontSize == 0)
            {
                font = UIPlatform.Current.StyleManager.ResolveFont(UIStyleManager.Body1Font);
                if (font.FontSize > 0)
                    xFont = xFont.WithSize(font.FontSize);
            }

            return xFont;
        }

        public static object ToImage(object image) => ToImage(image, IconSize.Standard);

        public static object ToImage(object icon, IconSize iconSize)
        {
            // The checks run in sequence, so one call can turn a ResourceImage or StreamImage into
            // an ImageSource, or drop an IconWithColor's colour and then, if its Item is an
            // IconItem, pick an instance for iconSize.
            if (icon is ResourceImage resourceImage)
                icon = ImageSource.FromResource(resourceImage.ResourceName, resourceImage.ResourceType);
            if (icon is StreamImage streamImage)
                icon = ImageSource.FromStream(streamImage.StreamProvider);
            if (icon is IconWithColor iconWithColor)
                icon = iconWithColor.Item;
            if (icon is IconItem iconItem)
            {
                // If no instance matches the requested size under this search mode, the result is
                // null; an object of any other type is returned unchanged.
                var instance = iconItem.Instances.Find(iconSize, IconSizeSerachMode.SameOrClosestGreater);
                if (instance == null)
                    return null;

                icon = instance.GetImage();
            }

            return icon;
        }
    }
}
