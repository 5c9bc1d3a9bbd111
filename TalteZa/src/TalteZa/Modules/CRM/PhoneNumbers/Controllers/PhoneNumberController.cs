/*
 * Editing controller for a single PhoneNumber bound to PhoneNumberVM; all its behavior is
 * inherited.
 */
namespace TalteZa.Modules.CRM.PhoneNumbers.Controllers
{
    using TalteZa.Entities;
    using TalteZa.Modules.CRM.PhoneNumbers.ViewModels;
    using TalteZa.UI.Controllers;
    using ELMEVEX.UI;
    using ELMEVEX.UI.Attributes;

    public class PhoneNumberController : EntityEditableController<PhoneNumberVM, PhoneNumber>
    {
    }
}
