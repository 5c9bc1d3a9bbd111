/*
 * Message list controller that adds nothing to ListController.
 */
using Allaren.UI.Controllers;

namespace Allaren.Modules.Chat.UI.Controllers
{
    public class MessagesController : ListController
    {
    }
}
