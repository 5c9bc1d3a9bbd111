/*
 * Edit controller for the Work dialog. Saving closes the dialog, and the OK and Apply commands are
 * enabled only while VendoAppContext.IsOnline is true.
 */
using FenraNix.UI;
using Allaren.Modules.CRM.Events.Data;
using Allaren.Modules.CRM.Events.Data.Entities;
using Allaren.UI.Controllers;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    public class WorkController : EntityEditableController<WorkVM, Work>
    {
        public override bool CloseDialogOnSave => true;

        public IUICommandStatus CanOk()
        {
            return UICommandStatus.CreateAbsolute(VendoAppContext.IsOnline);
        }
        public IUICommandStatus CanApply()
        {
            return UICommandStatus.CreateAbsolute(VendoAppContext.IsOnline);
        }
    }
}
