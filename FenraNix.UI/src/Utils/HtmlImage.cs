/*
 * Describes one resolved image as an HTML element, with its class, style, inline content or URL,
 * and the source it came from.
 */
using FenraNix.UI.Annotations;

namespace FenraNix.UI.Utils
{
    public class HtmlImage
    {
        internal UIColor SourceColor { get; set; }
        internal object? SourceIcon { get; set; }

        public string Element { get; set; }
        /// <summary>
        /// Class and Style are fields rather than properties so that ResolveImage can pass them by
        /// ref.
        /// </summary>
        public ClassAttributeValue Class;
        public StyleAttributeValue Style;
        public string? SizeFactorPrefix { get; set; }
        public string? Url { get; set; }
        public string? Content { get; set; }
        public string? Title { get; set; }
        internal string? CssUrl { get; set; }
    }
}
