/*
 * Page-level controller for e-mail events. Its Add button sends an e-mail through the
 * communication service, then refreshes the active list if there is one.
 */
using System;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Allaren.Framework;
using TalteZa.Device;
using TalteZa.Modules.CRM.Emails.ViewModels;
using TalteZa.UI.Controllers;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.CRM.Emails.Controllers
{
    [UINavigationMenu("Filter", "Add")]
    public class EmailsPageController : ListAllEntityController<Lite.Entities.Event>
    {
        [UIIcon(typeof(AppIcons), "Add")]
        public async void Add(EmailsPageVM vm)
        {
            try
            {
                var service = VendoDependencyManager.Get<ICommunicationService>();
                await service.SendEmail();
                var list = vm.GetActiveList();
                // When no list is active there is nothing to refresh, so it returns quietly.
                if (list == null)
                    return;
                list.Refresh();
            }
            catch (Exception ex)
            {
                // The handler is async void, so failures from sending or refreshing are shown here
                // instead of being lost.
                UIManager.ShowException(this, ex);
            }
        }
    }
}
