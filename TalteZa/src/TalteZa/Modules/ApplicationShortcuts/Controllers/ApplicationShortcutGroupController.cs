/*
 * Ties the shortcut group view model to its entity through the generic editable-entity controller
 * and adds nothing further.
 */
using TalteZa.Entities;
using TalteZa.Modules.ApplicationShortcuts.ViewModels;
using TalteZa.UI.Controllers;

namespace TalteZa.Modules.ApplicationShortcuts.Controllers
{
    public class ApplicationShortcutGroupController : EntityEditableController<ApplicationShortcutGroupVM, ApplicationShortcutGroup>
    {
    }
}
