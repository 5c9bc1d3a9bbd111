namespace FenraNix.UI.Controls.Common
{
    /// <summary>
    /// A small badge with a text (a count).
    /// </summary>
    public interface IBadgeControl : ITextControl
    {
    }
}
