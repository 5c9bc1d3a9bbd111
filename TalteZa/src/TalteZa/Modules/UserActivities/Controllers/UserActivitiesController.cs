/*
 * Adds no actions to ListController; UserActivitiesVM names it as its controller.
 */
using TalteZa.UI.Controllers;

namespace TalteZa.Modules.UserActivities.Controllers
{
    public class UserActivitiesController : ListController
    {
    }
}
