/*
 * Declares a controller that adds no members of its own. It therefore carries only what
 * TalteZaBaseController provides, including that base class's Names display attribute.
 */
using System.Composition;
using ELMEVEX.Data;
using ELMEVEX.Drawing;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Vendo.API.DTO.Program.TalteZa;
using Allaren.Data.Integration;
using TalteZa.Data;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using TalteZa.Logic;
using TalteZa.Modules.CustomViews;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.UserActivities;
using TalteZa.Resources;
using TalteZa.UI.ViewModels;
using Allaren.Logic;
using Allaren.UI;
using Allaren.UI.ViewModels;

namespace TalteZa.UI.Controllers
{
    public class EntityReadOnlyController : TalteZaBaseController
    {
    }
}
