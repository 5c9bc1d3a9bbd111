using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Modules.CRM.Events.UI.ViewModels;
using Allaren.UI.EntityUI;
using TalteZa.UI.Controllers;

namespace Allaren.Modules.CRM.Events.UI.Controllers
{
    /// <summary>
    /// The controller of the list of works (<see cref="WorksVM"/>): Add opens the card of a new work of the current user
    /// on the list's object.
    /// </summary>
    public class WorksController : ListController
    {
        [UIInject]
        public WorksVM VM { get; set; }

        [UICommand(UICommandSection.DataCommands, UIKey.None, 21, Color = "Green", Shortcut = UIKey.Insert)]
        [DisplayName("Dodaj")]
        [UIIcon(AwesomeIcons.Plus)]
        public async Task Add()
        {
            var work = new Work
            {
                EmployeeID = ProfileManager.Instance.Profile.VendoUserID.GetValueOrDefault(),
                ConnectedObjectDataType = (int)VM.ConnectedObjectType,
                ConnectedObjectID = VM.ConnectedObjectsIds.First(),
                Start = DateTime.Now
            };
            await VendoEntityUIManager.ShowAsync(work);
            VM.TryRefresh(true);
        }

        public IUICommandStatus CanAdd()
        {
            return CreateStatus(VendoAppContext.IsOnline && VM.ConnectedObjectsIds?.Length == 1);
        }
    }
}
