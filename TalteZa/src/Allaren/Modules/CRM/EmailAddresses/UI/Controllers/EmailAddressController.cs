using Allaren.Modules.CRM.EmailAddresses.UI.ViewModels;
using Allaren.UI.Controllers;

namespace Allaren.Modules.CRM.EmailAddresses.UI.Controllers
{
    /// <summary>
    /// The controller of the e-mail address card (<see cref="EmailAddressVM"/>): Ok and Apply save the address.
    /// </summary>
    public class EmailAddressController : EntityEditableController<EmailAddressVM, EmailAddress>
    {
    }
}
