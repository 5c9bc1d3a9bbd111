/*
 * Print output modes whose Description texts read Download PDF, Download PDF and send by email,
 * and Mobile print.
 */
using System.ComponentModel;

namespace TalteZa.Printing
{
    public enum PrintMode
    {
        [Description("Pobierz PDF")]
        Pdf,
        [Description("Pobierz PDF i wyślij mailem")]
        PdfWithEmail,
        [Description("Wydruk mobilny")]
        Mobile,
        /// <summary>
        /// Carries no Description, so code that reads that attribute finds none for this member.
        /// </summary>
        HtmlPrintOnPrinter
    }
}
