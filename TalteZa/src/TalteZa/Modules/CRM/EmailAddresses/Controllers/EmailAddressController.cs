/*
 * Edit controller pairing EmailAddressVM with its entity; it adds nothing to the inherited
 * behaviour.
 */
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.UI.Controllers;

namespace TalteZa.Modules.CRM.EmailAddresses.Controllers
{
    public class EmailAddressController : EntityEditableController<EmailAddressVM, TalteZa.Entities.EmailAddress>
    {
    }
}
