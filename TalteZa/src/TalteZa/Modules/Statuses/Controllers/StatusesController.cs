/*
 * Gives the statuses list a hidden, empty Select action marked as a choosing action, which
 * StatusesVM binds as its Enter command.
 */
using TalteZa.Modules.Statuses.ViewModels;
using TalteZa.UI.Controllers;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;

namespace TalteZa.Modules.Statuses.Controllers
{
    public class StatusesController : ListController
    {
        [UIAction(Behavior = UIActionBehavior.Choosing), UIBrowsable(false)]
        public void Select(StatusesVM vm) { }
    }
}
