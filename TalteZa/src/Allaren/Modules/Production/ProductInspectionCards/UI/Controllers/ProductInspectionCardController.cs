/*
 * Declares no members, so everything this controller does comes from VendoBaseController.
 */
using Allaren.UI.Controllers;

namespace Allaren.Modules.Production.ProductInspectionCards.UI.Controllers;

public class ProductInspectionCardController : VendoBaseController
{
}
