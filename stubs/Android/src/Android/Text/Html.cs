// Stands in for Android.Text.Html (Mono.Android): HTML to styled text; here the text of the HTML, tags dropped,
// line breaks and paragraphs kept as new lines, entities decoded.
using System.Net;
using System.Text.RegularExpressions;

namespace Android.Text;

public static class Html
{
    public static ISpanned FromHtml(string source) => FromHtml(source, FromHtmlOptions.ModeLegacy);

    public static ISpanned FromHtml(string source, FromHtmlOptions flags)
    {
        var text = Regex.Replace(source ?? string.Empty, @"<\s*(br|/p|/div)\b[^>]*>", "\n", RegexOptions.IgnoreCase);
        text = Regex.Replace(text, "<[^>]*>", string.Empty);
        return new SpannedString(WebUtility.HtmlDecode(text));
    }
}
