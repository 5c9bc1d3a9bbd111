/*
 * List controller for e-mail events. It wraps the focused row's event in a fresh EventController
 * and EventVM so event actions can run or be queried on it.
 */
using System;
using System.Threading.Tasks;
using TalteZa.Device;
using TalteZa.Modules.CRM.Emails.ViewModels;
using TalteZa.Modules.CRM.Events.Controllers;
using TalteZa.Modules.CRM.Events.ViewModels;
using TalteZa.UI.Controllers;
using Allaren.UI.ViewModels;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using TalteZa.Entities;
using Allaren.Framework;

namespace TalteZa.Modules.CRM.Emails.Controllers
{
    public class EmailsController : ListEntityController<Event>
    {
        public override string ToString()
        {
            return "Mail";
        }

        #region Event

        private async void ExecuteOnEvent(EmailsVM vm, Func<EventController, EventVM, Task> action)
        {
            if (!(vm.FocusedItem is EmailListItemVM item))
                return;
            try
            {
                await action(new EventController(), new EventVM(item.Model.Model));
            }
            catch (Exception ex)
            {
                // An async void method cannot hand exceptions to a caller, so errors are caught
                // here and shown through a posted UI call.
                UIManager.Post(this, () => UIManager.ShowException(this, ex));
            }
            finally
            {
                try
                {
                    // The list is refreshed whether the action succeeded or failed, and a failure
                    // to post that refresh is swallowed.
                    UIManager.Post(this, vm.Refresh);
                }
                catch (Exception) { }
            }
        }

        private IUICommandStatus CanExecuteOnEvent(EmailsVM vm, Func<EventController, EventVM, IUICommandStatus> action)
        {
            // With no e-mail row focused, the command is hidden rather than shown as disabled.
            if (!(vm.FocusedItem is EmailListItemVM item))
                return UICommandStatus.UnavailableHiddenStatus;
            return action(new EventController(), new EventVM(item.Model.Model));
        }
        #endregion
    }
}
