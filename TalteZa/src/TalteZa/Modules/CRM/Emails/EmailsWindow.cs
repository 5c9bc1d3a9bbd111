/*
 * Registers the mail window with the app shell, giving its caption, icon and sort position 9. The
 * window appears only when the emails page reports itself available, and its content is a new
 * emails page view model.
 */
using ELMEVEX.App.Mobile;
using ELMEVEX.App.Windows;
using ELMEVEX.UI.XamForms;
using Allaren.Framework;
using Allaren.UI.Windows;

namespace TalteZa.Modules.CRM.Emails
{
    [VendoAppWindowExport]
    public class EmailsWindow : VendoAppWindowBase
    {
        public override string Caption => Resources.Names.Emails;
        public override object Image => AppIcons.Email;
        public override float Order => 9;
        public override bool Available => ViewModels.EmailsPageVM.PageAvailable;
        public override object CreateContent(IAppWindowContainer container) => new ViewModels.EmailsPageVM();
    }
}
