using System;
using System.ComponentModel;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Modules.CRM.Events.UI.ViewModels;
using Allaren.UI.Controllers;

namespace Allaren.Modules.CRM.Events.UI.Controllers
{
    /// <summary>
    /// The controller of the events scheduler: Add opens the card of a new event at the next hour and reads the events again after it is saved.
    /// </summary>
    public class EventsSchedulerController : VendoBaseController
    {
        [UICommand(UICommandSection.DataCommands, UIKey.None, 21, Color = "Green", Shortcut = UIKey.Insert)]
        [DisplayName("Dodaj")]
        [UIIcon(AwesomeIcons.Plus)]
        public void Add(IEventsListSchedulerVM vm)
        {
            CardManager.ShowCreateEventCard(onOk: x => vm.TryRefresh());
        }

        public IUICommandStatus CanAdd(IEventsListSchedulerVM vm) => CreateStatus(vm.CanEdit());
    }
}
