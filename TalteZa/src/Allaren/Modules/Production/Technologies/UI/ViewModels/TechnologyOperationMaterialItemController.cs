/*
 * Connects the material editing view model to its entity through the generic editable controller,
 * with no extra behaviour.
 */
using Allaren.Modules.Production.Technologies.Data.Repositories;
using Allaren.UI.Controllers;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
    public class TechnologyOperationMaterialItemController : EntityEditableController<TechnologyOperationMaterialVM, TechnologyOperationMaterial>
    {

    }
}
