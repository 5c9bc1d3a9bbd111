/*
 * Text-area editor contract extended with a CodeSyntax string; its string Value comes from
 * ITextAreaEditControl.
 */
namespace FenraNix.UI.Controls.Editors
{
    public interface ICodeAreaEditControl : ITextAreaEditControl, IEditControl, IControl, IControlWithReadOnly
    {
        string CodeSyntax { get; set; }
    }
}
