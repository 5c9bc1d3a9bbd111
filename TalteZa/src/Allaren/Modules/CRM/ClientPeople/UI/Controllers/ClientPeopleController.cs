/*
 * Lets a user add people to a client from the client-people list shown inside a client's card. The
 * add command reads the owning client from the list view model's context and opens the creation
 * card for that client's id. The card's callback then asks the list to refresh. The status method
 * hides the command when the list has no client context. Otherwise it enables the command only for
 * a created client whose people can be read.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Vendo.Core;
using Allaren.Data.Entities.Core;
using Allaren.Modules.CRM.ClientPeople.Data.Entities;
using Allaren.Modules.CRM.ClientPeople.UI.ViewModels;
using Allaren.Modules.CRM.Clients.UI.ViewModels;
using Allaren.UI;
using Allaren.UI.Controllers;
using TalteZa.UI.Controllers;

namespace Allaren.Modules.CRM.ClientPeople.UI.Controllers
{
    public class ClientPeopleController : ListEntityController<ClientPerson>
    {
        #region Properties

        [UIInject]
        public ClientPeopleVM VM { get; set; }

        #endregion

        [UICommand(UICommandSection.DataCommands, UIKey.None, 21, Color = "Green", Shortcut = UIKey.Insert)]
        [UILayout(21)]
        [DisplayName("Dodaj człowieka klienta")]
        [UIIcon(AwesomeIcons.Plus)]
        public async Task AddClientPerson()
        {
            // Outside a client context this throws. CanAddClientPerson returns UnavailableHidden
            // for the same case.
            if (!(VM.Context is ClientVM clientVm))
                throw new AppInvalidOperationException();

            // A client without an id passes 0 through GetValueOrDefault. The card's result goes
            // through WhenNotNull before VM.TryRefresh(true) is called.
            CardManager.ShowCreateClientPersonCard(clientVm.Model.Id.GetValueOrDefault(), x => x.WhenNotNull(t => VM.TryRefresh(true)));
        }

        public IUICommandStatus CanAddClientPerson()
        {
            if (!(VM.Context is ClientVM clientVm))
                return UICommandStatus.UnavailableHidden;

            // Both conditions must hold: the client record is already created and the client view
            // model reports PeopleCanRead.
            return CreateStatus(clientVm.Model.IsCreated() && clientVm.PeopleCanRead);
        }
    }
}
