/*
 * Shows an HTML string in a web view, with an empty ScriptObject given to the page through the
 * UIWebSource attribute.
 */
using ELMEVEX.UI.Attributes;
using TalteZa.Resources;
using TalteZa.UI.ViewModels;

namespace TalteZa.Printing
{
    [UIController]
    public class PrintPreviewVM : TalteZaVM
    {
        [UILayout(0)]
        [UIWebSource(ScriptObjectProperty = nameof(ScriptObjectInstance))]
        public string Html { get; set; }

        [UIBrowsable(false)]
        public ScriptObject ScriptObjectInstance { get; set; } = new ScriptObject();

        public PrintPreviewVM(string html)
        {
            Html = html;
        }

        public override string ToString() => Names.PrintPreviewVM_ToString_Podglad;

        public class ScriptObject
        {
        }
    }
}
