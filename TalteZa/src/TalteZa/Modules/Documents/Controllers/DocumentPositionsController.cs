/*
 * Declares a document-position list controller that adds nothing to
 * ListEntityController<DocumentPosition>.
 */
using TalteZa.Entities;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.UI.Controllers;
using ELMEVEX.UI.Attributes;
using TalteZa.Resources;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Data;
using Allaren.UI;
using ELMEVEX.UI;

namespace TalteZa.Modules.Documents.Controllers
{
	public class DocumentPositionsController : ListEntityController<DocumentPosition> { }
}
