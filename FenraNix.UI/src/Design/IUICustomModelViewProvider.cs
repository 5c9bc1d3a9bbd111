using FenraNix.UI.Design.ViewModels;

namespace FenraNix.UI.Design
{
    /// <summary>
    /// A model that builds its own view (the view, its commands and active/focused members) instead of the one its attributes describe.
    /// </summary>
    public interface IUICustomModelViewProvider
    {
        UIWindowModel CreateViewModel();
    }
}
