/*
 * List controller for production order positions, whose view model the UI framework supplies
 * through the injected VM property.
 */
using FenraNix.UI.Annotations;
using Allaren.Modules.Production.OrderPositions.UI;
using Allaren.UI.Controllers;

namespace Allaren.Modules.Production.OrderPositions.UI;

public class ProductionOrderPositionsController : ListController
{
    [UIInject]
    public ProductionOrderPositionsVM VM { get; set; }
}
