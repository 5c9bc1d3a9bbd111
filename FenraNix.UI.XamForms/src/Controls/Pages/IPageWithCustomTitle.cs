namespace FenraNix.UI.XamForms.Controls.Pages
{
    /// <summary>
    /// A page that shows its title and icon in a title view of its own (PageWindow and the view resolver set them through this).
    /// </summary>
    public interface IPageWithCustomTitle
    {
        string Title { get; set; }
        object Icon { get; set; }
    }
}
