namespace FenraNix.UI
{
    /// <summary>
    /// A controller that handles the system back button (Android) itself.
    /// </summary>
    public interface IControllerWithSystemBackCommandSupport
    {
        /// <summary>
        /// Returns true when the controller handled the back button (the window stays open).
        /// </summary>
        bool OnBackButton();
    }
}
