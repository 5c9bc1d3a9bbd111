/*
 * Converts values between the framework's UI types and their Xamarin.Forms counterparts:
 * keyboards, thicknesses, grid units, alignments, colours, fonts, images and views. The colour,
 * font and image conversions go through XamFormsPlatform.Instance, whose style manager resolves
 * theme colours and fonts and whose icon tables resolve named icons, so they need the platform set
 * up first. Keyboard and grid-unit values without a counterpart fall back to Default or Absolute.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using FenraNix.UI.Annotations;
using FenraNix.UI.Controls;
using FenraNix.UI.Drawing;
using FenraNix.UI.Styles;
using FenraNix.UI.XamForms.Extensions;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms
{
    using TextAlignment = Xamarin.Forms.TextAlignment;

    public static class XamFormsTypesConverter
    {
        /// <summary>
        /// Values not listed, Default among them, become Keyboard.Default.
        /// </summary>
        public static Keyboard ToKeyboard(this UIKeyboard keyboard)
        {
            switch (keyboard)
            {
                case UIKeyboard.Plain: return Keyboard.Plain;
                case UIKeyboard.Text: return Keyboard.Text;
                case UIKeyboard.Email: return Keyboard.Email;
                case UIKeyboard.Url: return Keyboard.Url;
                case UIKeyboard.Number: return Keyboard.Numeric;
                case UIKeyboard.Telephone: return Keyboard.Telephone;
                case UIKeyboard.Chat: return Keyboard.Chat;
                default: return Keyboard.Default;
            }
        }
        /// <summary>
        /// Keyboard is compared by instance against the built-in keyboards; any other keyboard maps
        /// to UIKeyboard.Default.
        /// </summary>
        public static UIKeyboard FromKeyboard(this Keyboard keyboard)
        {
            if (keyboard == Keyboard.Default) return UIKeyboard.Default;
            if (keyboard == Keyboard.Plain) return UIKeyboard.Plain;
            if (keyboard == Keyboard.Text) return UIKeyboard.Text;
            if (keyboard == Keyboard.Numeric) return UIKeyboard.Number;
            if (keyboard == Keyboard.Chat) return UIKeyboard.Chat;
            if (keyboard == Keyboard.Email) return UIKeyboard.Email;
            if (keyboard == Keyboard.Telephone) return UIKeyboard.Telephone;
            if (keyboard == Keyboard.Url) return UIKeyboard.Url;
            return UIKeyboard.Default;
        }

        /// <summary>
        /// Negative sides are clamped to zero and fractions are truncated, so a left side of 2.7
        /// gives 2 and one of -3 gives 0.
        /// </summary>
        public static Xamarin.Forms.Thickness ToThickness(this UI.Thickness thickness)
        {
            return new Xamarin.Forms.Thickness((int)Math.Max(0, thickness.Left), (int)Math.Max(0, thickness.Top), (int)Math.Max(0, thickness.Right), (int)Math.Max(0, thickness.Bottom));
        }
        public static UI.Thickness FromThickness(this Xamarin.Forms.Thickness padding)
        {
            return new UI.Thickness(padding.Left, padding.Top, padding.Right, padding.Bottom);
        }

        /// <summary>
        /// Only Auto and Star have a counterpart; every other unit becomes Absolute, in both
        /// directions.
        /// </summary>
        public static Xamarin.Forms.GridUnitType ToGridUnitType(this ELMEVEX.UI.GridUnitType unit)
        {
            switch (unit)
            {
                case ELMEVEX.UI.GridUnitType.Auto: return Xamarin.Forms.GridUnitType.Auto;
                case ELMEVEX.UI.GridUnitType.Star: return Xamarin.Forms.GridUnitType.Star;
                default: return Xamarin.Forms.GridUnitType.Absolute;
            }
        }
        public static ELMEVEX.UI.GridUnitType FromGridUnitType(this Xamarin.Forms.GridUnitType unit)
        {
            switch (unit)
            {
                case Xamarin.Forms.GridUnitType.Auto: return ELMEVEX.UI.GridUnitType.Auto;
                case Xamarin.Forms.GridUnitType.Star: return ELMEVEX.UI.GridUnitType.Star;
                default: return ELMEVEX.UI.GridUnitType.Absolute;
            }
        }

        /// <summary>
        /// Both conversions cast by numeric value, so they rely on the two enums keeping the same
        /// number for each alignment.
        /// </summary>
        public static TextAlignment ToTextAlignment(UIAlignment value) => (TextAlignment)value;
        public static UIAlignment FromTextAlignment(TextAlignment value) => (UIAlignment)value;

        public static Color ToColor(this UIColor color)
        {
            if (color.IsDefault)
                return Color.Default;

            // A colour that is not constant is resolved to a concrete one through the platform's
            // style manager.
            if (!color.IsConstant)
                color = XamFormsPlatform.Instance.StyleManager.ResolveColor(color);
            if (color.IsDefault) // a name the theme does not know
                return Color.Default;

            return Color.FromUint((uint)color.ToArgb());
        }
        public static UIColor FromColor(this Color color)
        {
            if (color == Color.Default)
                return UIColor.Default;

            // Only red, green and blue carry over, each rounded from 0..1 to 0..255, so 0.5
            // becomes 128.
            return UIColor.FromRgb((int)Math.Round(color.R * 255), (int)Math.Round(color.G * 255), (int)Math.Round(color.B * 255));
        }

        public static Font ToFont(this UIFont font)
        {
            Font result = Font.Default;
            font = XamFormsPlatform.Instance.StyleManager.ResolveFont(font);

            if (font.Name != null)
                result = Font.OfSize(font.Name, NamedSize.Default);

            if (font.FontSize > 0)
                result = result.WithSize(font.FontSize);

            // Any weight above Normal becomes Bold and replaces the earlier attributes; italic is
            // then added on top.
            if (font.Weight > UIFontWeight.Normal)
                result = result.WithAttributes(FontAttributes.Bold);

            if (font.IsItalic == true)
                result = result.WithAttributes(result.FontAttributes | FontAttributes.Italic);

            // A resolved size of zero means no size was given, so the size of the theme's Body1
            // font is used when it has one.
            if (font.FontSize == 0)
            {
                font = XamFormsPlatform.Instance.StyleManager.ResolveFont(UIStyleManager.Body1Font);
                if (font.FontSize > 0)
                    result = result.WithSize(font.FontSize);
            }

            return result;
        }

        [SuppressMessage("ReSharper", "AssignNullToNotNullAttribute")]
        public static object ToImage(object image) // 32
        {
            // Uses the medium icon size and returns the ImageSource as a plain object.
            return ToImage(image, UIIconSize.Medium);
        }
        [SuppressMessage("ReSharper", "AssignNullToNotNullAttribute")]
        public static ImageSource ToImage(object icon, UIIconSize iconSize, Color? color = null) // 32
        {
            // The steps run in order, each turning one representation into the next, so a value
            // looked up by name still passes through the later steps; a coloured icon is unwrapped
            // first, and its colour is kept for font glyphs.
            if (icon is UIIconWithColor iconWithColor)
            {
                color = iconWithColor.Color.ToColor();
                icon = iconWithColor.Icon;
            }

            if (icon is string iconName)
                icon = XamFormsPlatform.Instance.Icons[iconName];

            if (icon is UIPlatformIcon platformIcon)
                icon = XamFormsPlatform.Instance.Icons[platformIcon.Name];

            if (icon is UIResourceImage nameProvider)
            {
                // A resource image that yields a static resource is replaced by it; otherwise the
                // next step loads the image from its resource name and type.
                var x = nameProvider.TryGetAsStaticResource();
                if (x != null) icon = x;
            }

            if (icon is UIResourceImage resource)
                icon = ImageSource.FromResource(resource.ResourceName, resource.ResourceType);

            if (icon?.GetType().IsEnum == true)
                icon = XamFormsPlatform.Instance.EnumIconCache.GetEnumIcon(icon);

            if (icon is UIStreamImage stream)
                icon = ImageSource.FromStream(stream.StreamProvider);

            if (icon is IconItem iconItem)
            {
                // Font icons become glyph images whose size is the numeric value of iconSize;
                // without a given non-default colour, the theme's secondary text colour is used.
                if (iconItem is FontIconItem fontIconItem)
                    icon = new FontImageSource()
                    {
                        Size = (int)iconSize,
                        FontFamily = fontIconItem.IconSet.FontName,
                        Glyph = fontIconItem.Character.ToString(),
                        Color = color.HasValue && !color.Value.IsDefault ? color.Value : UIStyleManager.SecondaryTextColor.ToColor()
                    };
                else
                {
                    // Other icons take the instance of the exact size or the next larger one; if
                    // there is none, null is returned.
                    var instance = iconItem.Instances.Find(iconSize, IconSizeSerachMode.ExactSizeOrLarger);
                    if (instance == null)
                        return null;

                    icon = instance.GetImage();
                }
            }

            return icon as ImageSource;
        }

        public static View ToView(object content)
        {
            // A framework control is unwrapped to its Forms control before the cast, which throws
            // if the result is not a View.
            if (content is IControl control) content = control.VisualController.Control;
            return (View)content;
        }
        public static Page ToPage(object content)
        {
            if (content is IControl control) content = control.VisualController.Control;
            return (Page)content;
        }
    }
}
