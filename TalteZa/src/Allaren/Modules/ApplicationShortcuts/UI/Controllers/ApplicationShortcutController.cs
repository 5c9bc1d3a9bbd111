using Allaren.Modules.ApplicationShortcuts.UI.ViewModels;
using Allaren.UI.Controllers;

namespace Allaren.Modules.ApplicationShortcuts.UI.Controllers
{
    /// <summary>The controller of a shortcut's card (<see cref="ApplicationShortcutVM"/>): Ok and Apply save the shortcut.</summary>
    public class ApplicationShortcutController : EntityEditableController<ApplicationShortcutVM, TalteZa.Entities.ApplicationShortcut>
    {
    }
}
