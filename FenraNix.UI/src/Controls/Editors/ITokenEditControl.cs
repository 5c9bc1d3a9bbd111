namespace FenraNix.UI.Controls.Editors
{
    /// <summary>
    /// An editor of a list of tokens (tags).
    /// </summary>
    public interface ITokenEditControl : IComboBoxEditControl
    {
    }
}
