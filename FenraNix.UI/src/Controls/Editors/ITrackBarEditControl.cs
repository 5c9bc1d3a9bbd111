namespace FenraNix.UI.Controls.Editors
{
    /// <summary>
    /// A slider that edits a number.
    /// </summary>
    public interface ITrackBarEditControl : INumericEditControl
    {
    }
}
