using FenraNix.UI;

namespace Allaren.UI.Controllers
{
    /// <summary>
    /// The base of the app's view-model controllers: the commands of a view model are the controller's methods, and
    /// each Can{Command} method answers the command's status.
    /// </summary>
    public abstract class VendoBaseController
    {
        /// <summary>The status of a command that is shown and can run only when <paramref name="available"/>.</summary>
        protected IUICommandStatus CreateStatus(bool available)
        {
            return UICommandStatus.CreateAbsolute(available);
        }
    }
}
