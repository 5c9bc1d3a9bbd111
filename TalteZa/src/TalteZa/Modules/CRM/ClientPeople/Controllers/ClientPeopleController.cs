/*
 * Client people list controller; all of its behaviour comes from ListEntityController for
 * ClientPerson.
 */
namespace TalteZa.Modules.CRM.ClientPeople.Controllers
{
    using Allaren.Framework;
    using TalteZa.Entities;
    using TalteZa.Modules.CRM.ClientPeople.ViewModels;
    using TalteZa.UI.Controllers;
    using TalteZa.UI.ViewModels;
    using ELMEVEX.UI;
    using ELMEVEX.UI.Attributes;

    public class ClientPeopleController : ListEntityController<ClientPerson>
    {
    }
}
