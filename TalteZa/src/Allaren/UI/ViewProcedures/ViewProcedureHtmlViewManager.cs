/*
 * Holds two HTML page templates that show a file within a device-width viewport: one centres an
 * image, and one embeds a PDF.
 */
namespace Allaren.UI.ViewProcedures;

/// <summary>The HTML pages a view procedure shows a file in; "{{0}}" takes the (HTML-encoded) source.</summary>
public static class ViewProcedureHtmlViewManager
{
    /// <summary>
    /// The image shrinks to fit the page's width and the viewport's height, keeps its proportions,
    /// and is centred by flexbox.
    /// </summary>
    public const string ImageView = "<html><head><meta name=\"viewport\" content=\"width=device-width, initial-scale=1\"/></head>"
        + "<body style=\"margin:0;display:flex;align-items:center;justify-content:center\"><img src=\"{{0}}\" style=\"max-width:100%;max-height:100vh\"/></body></html>";

    /// <summary>
    /// The PDF's bytes go inline as a Base64 data URI, so the page needs no separate file.
    /// </summary>
    public const string PdfView = "<html><head><meta name=\"viewport\" content=\"width=device-width, initial-scale=1\"/></head>"
        + "<body style=\"margin:0\"><embed src=\"data:application/pdf;base64,{{0}}\" type=\"application/pdf\" style=\"width:100%;height:100vh\"/></body></html>";
}
