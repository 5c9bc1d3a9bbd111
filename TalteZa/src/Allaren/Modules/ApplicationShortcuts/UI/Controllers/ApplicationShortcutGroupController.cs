using Allaren.Modules.ApplicationShortcuts.UI.ViewModels;
using Allaren.UI.Controllers;

namespace Allaren.Modules.ApplicationShortcuts.UI.Controllers
{
    /// <summary>The controller of a shortcut group's card (<see cref="ApplicationShortcutGroupVM"/>): Ok and Apply save the group.</summary>
    public class ApplicationShortcutGroupController : EntityEditableController<ApplicationShortcutGroupVM, TalteZa.Entities.ApplicationShortcutGroup>
    {
    }
}
