/*
 * Controller attached to ProfileLoginSettingsVM; it adds no members to its base.
 */
using Allaren.UI.Controllers;
using Allaren.UI.ViewModels;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using ELMEVEX;

namespace Allaren.Modules.Profiles
{
    class SettingsController : VendoBaseController
    {
    }
}
