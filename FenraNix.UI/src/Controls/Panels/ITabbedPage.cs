namespace FenraNix.UI.Controls.Panels
{
    /// <summary>
    /// A page of a tabbed control.
    /// </summary>
    public interface ITabbedPage : IContentControl, IControlWithCaption, IControlWithIcon
    {
    }
}
