/*
 * Registers a fallback window that is available only when every module toggle in the current
 * settings is off. Its content is a view model showing a fixed message telling the user to contact
 * the administrator.
 */
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using ELMEVEX.App.Windows;

using TalteZa.Data.Settings;
using Allaren.UI;
using Allaren.UI.Windows;
using Allaren.UI.ViewModels;
using TalteZa.UI.ViewModels;
using Allaren.Framework;
using Allaren.Logic;

namespace TalteZa.UI
{
    [VendoAppWindowExport]
    public class HelloWindow : VendoAppWindowBase
    {
        public override string Caption
        {
            get { return "TalteZa"; }
        }

        public override bool Available 
        {
            // If any single toggle is enabled, this window is hidden.
            get { return !SettingsManager.Current.EnableSaleDocuments && !SettingsManager.Current.EnablePurchaseDocuments && !SettingsManager.Current.EnableWarehouseDocuments
                       && !SettingsManager.Current.EnableArticles && !SettingsManager.Current.EnableChat && !SettingsManager.Current.EnableClients && !SettingsManager.Current.EnableCollector
                       && !SettingsManager.Current.EnableEvents && !SettingsManager.Current.EnableMail && !SettingsManager.Current.EnableOrders && !SettingsManager.Current.EnableReports;
            }
        }

        public override object CreateContent(IAppWindowContainer container)
        {
            // A new view model is created on each call.
            return new HelloVM();
        }

        public class HelloVM : TalteZaVM
        {
            [UILabel(Show = false)]
            [UILayout(0)]
            [UIString(UIStringType.Display)]
            public string Message
            {
                get { return "Widoczności wszystkich zakładek są wyłączone. Skontaktuj się z administratorem Vendo."; }
            }

            public override string ToString()
            {
                return "TalteZa";
            }
        }
    }
}
