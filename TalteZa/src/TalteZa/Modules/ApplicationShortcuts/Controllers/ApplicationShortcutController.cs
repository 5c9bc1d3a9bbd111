/*
 * Ties the shortcut view model to the shortcut entity through the generic editable-entity
 * controller and adds nothing of its own.
 */
using TalteZa.Entities;
using TalteZa.Modules.ApplicationShortcuts.ViewModels;
using TalteZa.UI.Controllers;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.ApplicationShortcuts.Controllers
{
    public class ApplicationShortcutController : EntityEditableController<ApplicationShortcutVM, ApplicationShortcut>
    {
    }
}
