namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// The view model of a page (a window's content) of the application (AllarenPageVM is the same class).
    /// </summary>
    public class VendoPageVM : VendoBaseVM
    {
    }
}
