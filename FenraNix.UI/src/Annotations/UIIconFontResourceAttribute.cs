/*
 * Marks an enum as backed by an icon font: the constructor fixes the font name and path, which
 * stay read-only afterwards, while WebUrl and HtmlClass are optional named settings.
 */
using System;

namespace FenraNix.UI.Annotations
{
    /// <exclude />
    [AttributeUsage(AttributeTargets.Enum)]
    public class UIIconFontResourceAttribute : Attribute
    {
        public string FontName { get; }
        public string FontPath { get; }

        public string WebUrl { get; set; }
        public string HtmlClass { get; set; }

        /// <exclude />
        public UIIconFontResourceAttribute(string fontName, string fontPath)
        {
            FontName = fontName;
            FontPath = fontPath;
        }
    }
}
