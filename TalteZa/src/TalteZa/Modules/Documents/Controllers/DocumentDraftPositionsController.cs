/*
 * Declares a document-position list controller with no members; its behavior comes from
 * ListEntityController<DocumentPosition>.
 */
using TalteZa.Entities;
using TalteZa.Modules.Articles.ViewModels;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.UI.Controllers;
using ELMEVEX.UI.Attributes;
using TalteZa.Resources;
using ELMEVEX.UI;
using TalteZa.Data;
using Allaren.UI;
using Allaren.UI.ViewModels;
using TalteZa.Modules.Articles.Controllers;

namespace TalteZa.Modules.Documents.Controllers
{
    public class DocumentDraftPositionsController : ListEntityController<DocumentPosition> { }
}
