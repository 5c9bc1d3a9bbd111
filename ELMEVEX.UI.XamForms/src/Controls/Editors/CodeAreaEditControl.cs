/*
 * A text area editor whose code syntax always reads as null and ignores any assigned value.
 */
using FenraNix.UI.Controls.Editors;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Controls.Editors
{
    public class CodeAreaEditControl : TextAreaEditControl, ICodeAreaEditControl
    {
        string ICodeAreaEditControl.CodeSyntax
        {
            get { return null; }
            set { }
        }
    }
}
