/*
 * Adds no actions to ListController; UniversalSearchVM names it as its controller.
 */
using TalteZa.UI.Controllers;

namespace TalteZa.Modules.UniversalSearch
{
    public class UniversalSearchController : ListController
    {
    }
}
