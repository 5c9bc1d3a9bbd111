using TalteZa.Analytics;
using TalteZa.UI.ViewModels;
using TalteZa.UI.Controllers;
using ELMEVEX.UI;
using Vendo.Linq;
using TalteZa.Resources;
using TalteZa.UI;

using TalteZa.Propositions;
using TalteZa.Applications.Core.UI;
using TalteZa.Data;
using TalteZa.Applications.Core.Enums;
using TalteZa.Data.SQL;
using Vendo.Entities;
using TalteZa.Entities;
using TalteZa.Applications.Core;
using TalteZa.Data.Repositories;

namespace TalteZa.Modules.Orders.Resources.Controllers {
    public class ResourcesController : ListEntityController<Resource> {
        public override string ToString() => "Zasoby";
    }
}
