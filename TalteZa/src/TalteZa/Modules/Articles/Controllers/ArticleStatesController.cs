/*
 * Declares a list entity controller for article states with no added members.
 */
using TalteZa.Entities;
using TalteZa.UI.Controllers;

namespace TalteZa.Modules.Articles.Controllers
{
	public class ArticleStatesController : ListEntityController<ArticleState>
	{
	}
}
