namespace TalteZa.Modules.CRM.ClientPeople.Controllers
{
    using Allaren.Framework;
    using TalteZa.Entities;
    using TalteZa.Modules.CRM.ClientPeople.ViewModels;
    using TalteZa.Services.PrintMaker;
    using TalteZa.Services.PrintMaker.Data;
    using TalteZa.UI.Controllers;
    using TalteZa.UI.Prints;
    using TalteZa.UI.Prints.FormPrint;
    using TalteZa.UI.ViewModels;
    using Allaren.UI.UI.Styles;
    using ELMEVEX.UI;
    using ELMEVEX.UI.Attributes;

    public class ClientPeopleController : ListEntityController<ClientPerson>
    {
    }
}
