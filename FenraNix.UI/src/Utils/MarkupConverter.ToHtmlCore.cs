/*
 * Turns a markup node into an HTML string. ToHtmlCore resolves each attribute to a tag and has
 * RenderContent build the encoded body first. It then writes the opening tags in attribute order,
 * then the body, then the closing tags in reverse order. RenderContent calls back into ToHtmlCore
 * for every argument that is itself a Markup, so nested nodes are rendered recursively inside
 * their parent's text.
 */
using System;
using System.Globalization;
using System.Net;
using System.Text;

namespace FenraNix.UI.Utils
{
    internal static partial class MarkupConverter
    {
        /// <summary>
        /// HTML of a markup node: its text (encoded, line breaks as &lt;br&gt;) with its nested nodes, inside the tags of its attributes (the first attribute outermost).
        /// </summary>
        private static string ToHtmlCore(MarkupDocument document, Markup markup)
        {
            // The array has the same length as the attribute list, so index i always matches
            // attribute i. An attribute with an empty name, or one that ResolveTag rejects, leaves
            // a default entry whose Tag is null, and both later loops skip it.
            var tags = new (MarkupTag Tag, string? Value)[markup.Attributes.Count];
            var ignoreWhitespaces = false;
            for (var i = 0; i < markup.Attributes.Count; i++)
            {
                var (name, value) = markup.Attributes[i];
                if (!String.IsNullOrEmpty(name) && ResolveTag(document, name, value, out var tag))
                {
                    tags[i] = (tag, value);
                    // A single tag that ignores content whitespace is enough: whitespace-only text
                    // runs are then dropped for the whole node.
                    ignoreWhitespaces |= tag.IgnoreContentWhitespaces;
                }
            }

            // The content is rendered before any tag is written because a tag without content can
            // take this content as its attribute value.
            var content = RenderContent(document, markup, ignoreWhitespaces);

            var sb = new StringBuilder();
            for (var i = 0; i < tags.Length; i++)
            {
                var (tag, value) = tags[i];
                if (tag == null)
                    continue;

                sb.Append('<').Append(tag.TagName);
                if (!tag.Class.IsEmpty)
                    sb.Append(" class=\"").Append(WebUtility.HtmlEncode(tag.Class.Value)).Append('"');
                var style = tag.TagStyle + tag.Style;
                if (!style.IsEmpty)
                    sb.Append(" style=\"").Append(WebUtility.HtmlEncode(style.Value)).Append('"');
                if (tag.AttributeName != null)
                {
                    // An explicit attribute value wins. Without one, a tag that has no content
                    // carries the rendered content in its attribute instead, and a tag with
                    // content gets no attribute at all.
                    var attributeValue = value ?? (tag.HasContent ? null : content);
                    if (attributeValue != null)
                        sb.Append(' ').Append(tag.AttributeName).Append("=\"").Append(WebUtility.HtmlEncode(attributeValue)).Append('"');
                }
                if (!String.IsNullOrEmpty(tag.CustomAttributes))
                    sb.Append(' ').Append(tag.CustomAttributes);
                sb.Append('>');

                if (!tag.HasContent)
                {
                    // Clearing the entry keeps the closing loop from calling CloseTag for an
                    // element that has no content.
                    tags[i] = default;
                    continue;
                }

                // Header receives the attribute's value and can add text right after the opening
                // tag.
                var header = tag.Header?.Invoke(value);
                if (header != null)
                    sb.Append(header);
            }

            if (Array.TrueForAll(tags, x => x.Tag == null || x.Tag.HasContent))
                sb.Append(content);

            // Tags close in reverse order so the elements nest properly, with the first
            // attribute's element closed last.
            for (var i = tags.Length - 1; i >= 0; i--)
            {
                var (tag, value) = tags[i];
                if (tag != null)
                    tag.CloseTag(sb, value);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Walks the format string much like composite formatting. "{{" and "}}" give literal
        /// braces, and "{n}" inserts argument n. Plain text is buffered and flushed, encoded,
        /// before each inserted argument and at the end.
        /// </summary>
        private static string RenderContent(MarkupDocument document, Markup markup, bool ignoreWhitespaces)
        {
            var sb = new StringBuilder();
            var text = new StringBuilder();
            var format = markup.Format;

            void FlushText()
            {
                var value = text.ToString();
                text.Clear();
                if (ignoreWhitespaces && String.IsNullOrWhiteSpace(value))
                    return;

                // The text is encoded before the line breaks are replaced, so the inserted <br> is
                // not itself encoded. "\r\n" is replaced first so each CRLF yields one <br> and no
                // stray "\r".
                sb.Append(WebUtility.HtmlEncode(value).Replace("\r\n", "\n").Replace("\n", "<br>"));
            }

            for (var i = 0; i < format.Length; i++)
            {
                var c = format[i];
                // Example: "a{{b" adds "a", then "{" with the second brace skipped, then "b",
                // giving the text "a{b".
                if (c == '{' && i + 1 < format.Length && format[i + 1] == '{') { text.Append('{'); i++; continue; }
                if (c == '}' && i + 1 < format.Length && format[i + 1] == '}') { text.Append('}'); i++; continue; }
                if (c == '{')
                {
                    var end = format.IndexOf('}', i);
                    // NumberStyles.None accepts digits only, so "{ 0}" or "{-1}" stay literal
                    // text. The same holds for an index at or beyond Arguments.Count and for a "{"
                    // with no later "}", where IndexOf returns -1. Trace: "Hi {0}!" with the
                    // argument "Ann" flushes "Hi ", appends "Ann", moves i to the "}", and the
                    // final flush adds "!".
                    if (end > i && Int32.TryParse(format.Substring(i + 1, end - i - 1), NumberStyles.None, CultureInfo.InvariantCulture, out var index) && index < markup.Arguments.Count)
                    {
                        FlushText();
                        var argument = markup.Arguments[index];
                        // A nested Markup is rendered as HTML. Any other value is formatted with
                        // the current culture and then encoded.
                        sb.Append(argument is Markup nested ? ToHtmlCore(document, nested) : WebUtility.HtmlEncode(Convert.ToString(argument, CultureInfo.CurrentCulture)));
                        i = end;
                        continue;
                    }
                }
                text.Append(c);
            }
            // Flushes the text after the last argument, or the whole string when it contains no
            // placeholder.
            FlushText();

            return sb.ToString();
        }
    }
}
