namespace FenraNix.UI.Controls.Editors
{
    /// <summary>
    /// An editor of a directory path with a picker.
    /// </summary>
    public interface IDirectoryEditControl : IEditControl
    {
    }
}
