/*
 * Turns a parsed MarkupDocument into HTML. A fixed table, built once in the static constructor,
 * maps markup tag names to MarkupTag descriptions of the HTML to emit. For names not in the table,
 * ResolveTag falls back to class, style, size, icon and color shortcuts. ToHtml renders the
 * content and then removes any <br> that follows a closing block element with only whitespace in
 * between.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using FenraNix.UI.Annotations;

namespace FenraNix.UI.Utils
{
    internal static partial class MarkupConverter
    {
        #region Declarations

        /// <summary>
        /// Shared by every conversion: ResolveTag hands out these instances directly, so changing a
        /// returned tag would change it for all later documents.
        /// </summary>
        private static readonly Dictionary<string, MarkupTag> s_tags = new Dictionary<string, MarkupTag>();

        static MarkupConverter()
        {
            s_tags["b"] = new MarkupTag("b")
            {
                CanUseAsStyle = true,
                Style = "font-weight: bold;"
            };

            s_tags["i"] = new MarkupTag("i")
            {
                CanUseAsStyle = true,
                Style = "font-style: italic;"
            };
            s_tags["u"] = new MarkupTag("u")
            {
                CanUseAsStyle = true,
                Style = "text-decoration: underline;"
            };
            s_tags["s"] = new MarkupTag("s")
            {
                CanUseAsStyle = true,
                Style = "text-decoration: line-through;"
            };

            // center and right both render as a p element with margin 0; ToHtml later strips a
            // <br> that directly follows its </p>.
            s_tags["center"] = new MarkupTag("p")
            {
                CanUseAsStyle = true,
                Style = "text-align: center;",
                TagStyle = "margin: 0;",
                BreaksLine = true
            };
            s_tags["right"] = new MarkupTag("p")
            {
                CanUseAsStyle = true,
                Style = "text-align: right;",
                TagStyle = "margin: 0;",
                BreaksLine = true
            };

            s_tags["code"] = new MarkupTag("code");

            s_tags["url"] = new MarkupTag("a")
            {
                AttributeName = "href"
            };
            s_tags["img"] = new MarkupTag("img")
            {
                AttributeName = "src",
                HasContent = false
            };
            s_tags["badge"] = new MarkupTag("span")
            {
                Class = "badge rounded-pill text-bg-primary"
            };

            s_tags["ul"] = new MarkupTag("ul") { IgnoreContentWhitespaces = true };
            s_tags["li"] = new MarkupTag("li");
            s_tags["table"] = new MarkupTag("table") { Class = "table table-sm table-bordered table-light", IgnoreContentWhitespaces = true };
            s_tags["tr"] = new MarkupTag("tr") { IgnoreContentWhitespaces = true };
            s_tags["td"] = new MarkupTag("td");
            s_tags["card"] = new MarkupTag("div") { Class = "card", IgnoreContentWhitespaces = true };
            s_tags["card-header"] = new MarkupTag("div") { Class = "card-header" };
            s_tags["card-body"] = new MarkupTag("div") { Class = "card-body" };

            // The footer receives the tag's attribute value, so [quote=A] closes with a
            // right-aligned footer containing the HTML-encoded "A". With no value, no footer is
            // written.
            s_tags["quote"] = new MarkupTag("blockquote")
            {
                TagStyle = "margin: 0;",
                Footer = a => String.IsNullOrEmpty(a) ? null : "<footer style=\"text-align: right; font-size: x-small;\">" + WebUtility.HtmlEncode(a) + "</footer>",
                BreaksLine = true
            };
        }

        #endregion
        #region ToHtml()

        public static string ToHtml(MarkupDocument document)
        {
            var html = ToHtmlCore(document, document.Content);

            // These are the block elements the tags emit: p for center and right, blockquote for
            // quote, table, and div for cards and for the class and style wrappers.
            html = RemoveAdditionalLines(html, "p");
            html = RemoveAdditionalLines(html, "blockquote");
            html = RemoveAdditionalLines(html, "table");
            html = RemoveAdditionalLines(html, "div");

            return html;
        }
        /// <summary>
        /// Tries the fixed table first, so [b] is always bold and never read as a color. Otherwise
        /// a new tag is built for the shortcut that matches, and false means the attribute names no
        /// known tag.
        /// </summary>
        private static bool ResolveTag(MarkupDocument document, string attributeName, string? attributeValue, out MarkupTag tag)
        {
            if (s_tags.TryGetValue(attributeName, out tag))
                return true;

            // attributeName[0] needs a non-empty name, and names coming from MarkupParser are
            // never empty; [.lead] becomes a div with class lead.
            if (attributeName[0] == '.' && attributeValue is null)
            {
                tag = new MarkupTag("div") { Class = attributeName.Substring(1), CanUseAsStyle = true };
                return true;
            }
            if (attributeName == "class" && attributeValue is { })
            {
                tag = new MarkupTag("div") { Class = attributeValue, CanUseAsStyle = true };
                return true;
            }
            if (attributeName == "style" && attributeValue is { })
            {
                tag = new MarkupTag("div") { Style = attributeValue, CanUseAsStyle = true };
                return true;
            }
            if (attributeName == "size")
            {
                // [size=12px] gives font-size: 12px; without a value, the name itself is used.
                var value = attributeValue ?? attributeName;
                tag = new MarkupTag("span") { CanUseAsStyle = true, Style = "font-size: " + value + ";" };
                return true;
            }
            // The icon is looked up by name and resolved through HtmlUtils.ResolveImage. Its
            // stylesheet URL, if any, is recorded once per document in CustomStyleUrls.
            if (attributeName == "icon" && attributeValue is { } && document.Platform.Icons[attributeValue] is { } icon && HtmlUtils.ResolveImage(icon) is { } image)
            {
                if (!String.IsNullOrEmpty(image.CssUrl) && !document.CustomStyleUrls.Contains(image.CssUrl!))
                    document.CustomStyleUrls.Add(image.CssUrl!);

                // An image with a URL gets a src attribute; otherwise Header returns the inline
                // SVG markup or the font glyph reference.
                tag = new MarkupTag(image.Element)
                {
                    Class = image.Class.Value,
                    Style = image.Style.Value,
                    CustomAttributes = (!String.IsNullOrEmpty(image.Url) ? "src='" + image.Url + "' " : null) + (!String.IsNullOrEmpty(image.Title) ? "title=\"" + image.Title + "\"" : null),
                    Header = _ => String.IsNullOrEmpty(image.Url) ? image.Content : null
                };
                return true;
            }
            // Reached for [color=x] and for any bare name that matched nothing above, such as
            // [red]. The color must be constant, either directly or after
            // StyleManager.ResolveColor, or the attribute stays unresolved.
            if (attributeName == "color" || attributeValue is null)
            {
                var color = UIColor.FromString(attributeValue ?? attributeName);
                if (!color.IsConstant)
                    color = document.Platform.StyleManager.ResolveColor(color);

                if (color.IsConstant)
                {
                    tag = new MarkupTag("span") { CanUseAsStyle = true, Style = "color: " + color.ToHexRgb() + ";" };
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Finds each closing tag case-insensitively and removes the next exact "&lt;br&gt;" when
        /// only whitespace separates them, so "&lt;/p&gt;\n&lt;br&gt;x" becomes "&lt;/p&gt;\nx".
        /// IndexOf returning -1 ends the scan at the first closing tag that has no later
        /// &lt;br&gt;.
        /// </summary>
        private static string RemoveAdditionalLines(string text, string tag)
        {
            tag = "</" + tag + ">";
            for (var index = text.IndexOf(tag, StringComparison.OrdinalIgnoreCase); index > 0; index = text.IndexOf(tag, index, StringComparison.OrdinalIgnoreCase))
            {
                index += tag.Length;
                var breakIndex = text.IndexOf("<br>", index, StringComparison.OrdinalIgnoreCase);
                if (breakIndex < index)
                    break;

                var ok = true;
                for (; index < breakIndex && ok; index++)
                    ok = Char.IsWhiteSpace(text[index]);

                if (ok)
                    text = text.Remove(breakIndex, 4);
            }

            return text;
        }

        #endregion

        /// <summary>
        /// Describes how one markup tag is rendered: the HTML element name, a fixed class and
        /// style, and Header and Footer callbacks that receive the tag's attribute value.
        /// </summary>
        private class MarkupTag
        {
            public string TagName { get; }
            public bool HasContent { get; set; } = true;
            public string? AttributeName { get; set; }
            public ClassAttributeValue Class { get; set; }
            public StyleAttributeValue TagStyle { get; set; }
            public StyleAttributeValue Style { get; set; }
            public string? CustomAttributes { get; set; }
            public bool CanUseAsStyle { get; set; }
            public bool IgnoreContentWhitespaces { get; set; }
            public bool BreaksLine { get; set; }

            public Func<string?, string?>? Header { get; set; }
            public Func<string?, string?>? Footer { get; set; }

            public MarkupTag(string tagName)
            {
                TagName = tagName;
            }

            /// <summary>
            /// Any footer is written inside the element, before its closing tag, which is how the
            /// quote footer ends up inside the blockquote.
            /// </summary>
            public void CloseTag(StringBuilder sb, string? attributeValue)
            {
                var footer = Footer?.Invoke(attributeValue);
                if (footer is { })
                    sb.Append(footer);

                sb.Append('<');
                sb.Append('/');
                sb.Append(TagName);
                sb.Append('>');
            }

            public override string ToString() => TagName;
        }
    }
}
