using TalteZa.Entities;
using TalteZa.UI.Controllers;

namespace TalteZa.Modules.Chat.Controllers
{
  /// <summary>
  /// Adds no members, so all its list behaviour comes from ListController.
  /// </summary>
  public class ConversationsController: ListController
  {
  }
}
