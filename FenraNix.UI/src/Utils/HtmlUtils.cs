/*
 * Converts the icon and image objects the platform uses into an HtmlImage, or returns null when
 * none applies. A colored wrapper is unwrapped first, and names and platform icons are looked up
 * in the current platform's icon set. The result is then matched in order as an SVG image, as an
 * enum value from an icon font, and finally as a URL or resource image.
 */
using System;
using System.Reflection;
using FenraNix.UI.Annotations;

namespace FenraNix.UI.Utils
{
    internal static partial class HtmlUtils
    {
        private static UIPlatform Platform => UIPlatform.Current;

        public static HtmlImage? ResolveImage(object? image, UIColor defaultColor = default)
        {
            // source and sourceColor keep the arguments as they were passed, before any
            // unwrapping, and end up in SourceIcon and SourceColor.
            var source = image;
            var sourceColor = defaultColor;

            if (image is UIIconWithColor x)
            {
                image = x.Icon;
                defaultColor = x.Color;
            }

            if (image is string name)
                image = Platform.Icons[name];
            if (image is UIPlatformIcon pIcon)
                image = Platform.Icons[pIcon.Name];

            if (image is UIResourceImage resourceImage)
            {
                var sImage = resourceImage.TryGetAsStaticResource();
                if (sImage is { })
                    image = sImage;
            }

            if (image is UISvgImage svgImage)
            {
                return new HtmlImage
                {
                    SourceIcon = source,
                    SourceColor = sourceColor,
                    Element = "svg",
                    Content = svgImage.Content,
                    Style = "width: 24px; height: 24px"
                };
            }

            if (image is Enum font)
            {
                var attr = image.GetType().GetCustomAttribute<UIIconFontResourceAttribute>();
                if (attr is { } && !String.IsNullOrEmpty(attr.HtmlClass))
                {
                    // The glyph is the enum's hexadecimal value written as an HTML character
                    // reference; for an int-based enum, 0xF101 formats as "&#x0000F101;".
                    var img = new HtmlImage
                    {
                        SourceIcon = source,
                        SourceColor = sourceColor,
                        Element = "i",
                        Content = $"&#x{font:X};",
                        Class = attr.HtmlClass,
                        SizeFactorPrefix = attr.HtmlClass,
                        CssUrl = attr.WebUrl
                    };

                    // Class and Style are passed by ref so that AppendElementColor can change the
                    // fields of this instance, using the wrapper's color or the default color.
                    AppendElementColor(defaultColor, ref img.Class, ref img.Style, "text", null, true);

                    return img;
                }
            }

            // A resource image with no static replacement gets its URL from the platform. An enum
            // without a usable font attribute also falls through to here and yields null.
            var resourceUrl = (image as UIUrlImage)?.Url ?? (image is UIResourceImage resourceImage2 ? Platform.GetResourceImageUrl(resourceImage2) : null);
            if (!String.IsNullOrEmpty(resourceUrl))
            {
                return new HtmlImage
                {
                    SourceIcon = source,
                    SourceColor = sourceColor,
                    Element = "img",
                    Url = resourceUrl
                };
            }

            return null;
        }
    }
}
