/*
 * Declares a list controller for Document entities with no members; all behavior comes from
 * ListEntityController<Document>.
 */
using Vendo.API.DTO;
using Allaren.UI;
using Allaren.UI.ViewModels;
using TalteZa.Models;
using TalteZa.UI.Controllers;
using TalteZa.Entities;
using TalteZa.Modules.Documents.ViewModels;
using ELMEVEX.UI.Attributes;
using TalteZa.Resources;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Data;
using TalteZa.Data.Repositories;
using TalteZa.Modules.Documents;
using ELMEVEX.UI;
using TalteZa.Models.Documents;
using TalteZa.Logic;
using TalteZa.Modules.Articles.ViewModels;
using System.Resources;
using TalteZa.Modules.Articles.Controllers;
using Allaren.Data.Repositories;
namespace TalteZa.Modules.Documents.Controllers
{
    /// <summary>
    /// Same base and entity type as DocumentsController.
    /// </summary>
    public class DocumentsDraftsController : ListEntityController<Document> { }
}
