/*
 * Adds a page command that asks the communication service to send an email and then refreshes the
 * page's active list. CanAdd enables it only when the current platform type is Android or iOS.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Core;
using Allaren.Device;
using Allaren.Framework;
using Allaren.Modules.CRM.Events.Data.Entities;
using Allaren.Modules.CRM.Emails.UI.ViewModels;
using Allaren.UI.Controllers;
using Allaren.UI.Controls;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.CRM.Emails.UI.Controllers
{
    public class EmailsPageController : ListAllEntityController<Event>
    {
        [UICommand(UICommandSection.Local, UIKey.None, 17, Order = 2, Shortcut = UIKey.Insert, Color = "Green")]
        [UISupportedOn(UIPlatformKind.Gtk)]
        [UIIcon(typeof(AppIcons), "Add")]
        [DisplayName("Dodaj")]
        public async Task Add(EmailsPageVM vm)
        {
            var communicationService = AllarenDependencyManager.Get<ICommunicationService>();

            // The refresh runs only after SendEmail's task completes, and ?. skips it when the
            // page has no active list.
            await communicationService.SendEmail();

            vm.GetActiveList()?.TryRefresh(true);
        }

        public IUICommandStatus CanAdd(EmailsPageVM vm)
        {
            return CreateStatus(AllarenAppPlatform.Current.PlatformType.In(AllarenAppPlatformTypes.Android, AllarenAppPlatformTypes.Ios));
        }
    }
}
