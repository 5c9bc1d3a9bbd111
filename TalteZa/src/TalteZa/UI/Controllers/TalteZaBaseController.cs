/*
 * Common controller base that adds only the Names display attribute to VendoBaseController.
 */
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using TalteZa.Resources;
using Allaren.UI.Controllers;

namespace TalteZa.UI.Controllers
{
    [UIDisplay(typeof(Names))]
    public class TalteZaBaseController : VendoBaseController
    {
	}
}
