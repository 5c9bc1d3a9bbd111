/*
 * Exported application window for clients at menu order 6. Its availability is taken from
 * ClientsPageVM.PageAvailable.
 */
using ELMEVEX.App.Mobile;
using ELMEVEX.App.Windows;
using TalteZa.Modules.CRM.Clients.ViewModels;
using TalteZa.Resources;
using Allaren.UI.Windows;
using Xamarin.Forms;

namespace TalteZa.Windows
{
    #region ClientsWindow

    [Allaren.Framework.VendoAppWindowExport()]
    public class ClientsWindow : Allaren.UI.Windows.VendoAppWindowBase
    {
        public override string Caption => Names.Clients;
        public override object Image => AppIcons.Clients;
        public override float Order => 6f;

        public override bool Available => ClientsPageVM.PageAvailable;

        /// <summary>
        /// Each call wraps a new ClientsPageVM in a UIModelContext, so no page state is shared
        /// between openings.
        /// </summary>
        public override dynamic CreateContent(IAppWindowContainer container)
        {
            return new FenraNix.UI.UIModelContext(new ClientsPageVM());
        }
    }


    #endregion

}
