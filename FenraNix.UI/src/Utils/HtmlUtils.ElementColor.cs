using System;

namespace FenraNix.UI.Utils
{
    internal static partial class HtmlUtils
    {
        /// <summary>
        /// Adds a color to an element: a theme color as the class "{classPrefix}-{name}", a constant color as the style "{styleProperty}: #rrggbb".
        /// </summary>
        public static void AppendElementColor(UIColor color, ref ClassAttributeValue classValue, ref StyleAttributeValue styleValue, string classPrefix, string? styleProperty, bool resolve)
        {
            if (color.IsDefault)
                return;

            if (!color.IsConstant && resolve && Platform is { } platform)
            {
                var resolved = platform.StyleManager.ResolveColor(color);
                if (resolved.IsConstant)
                    color = resolved;
            }

            if (color.IsConstant)
                styleValue += (styleProperty ?? "color") + ": " + color.ToHexRgb() + ";";
            else if (!String.IsNullOrEmpty(classPrefix))
                classValue += classPrefix + "-" + color.ToString().ToLowerInvariant();
        }
    }
}
