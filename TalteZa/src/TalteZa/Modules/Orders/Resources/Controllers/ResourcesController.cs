/*
 * Declares the list controller for resource entities; it adds nothing to its base class beyond the
 * fixed display title returned by ToString.
 */
using TalteZa.UI.ViewModels;
using TalteZa.UI.Controllers;
using ELMEVEX.UI;
using TalteZa.Resources;
using TalteZa.UI;

using TalteZa.Data;
using Vendo.Entities;
using TalteZa.Entities;
using TalteZa.Data.Repositories;

namespace TalteZa.Modules.Orders.Resources.Controllers {
    public class ResourcesController : ListEntityController<Resource> {
        public override string ToString() => "Zasoby";
    }
}
