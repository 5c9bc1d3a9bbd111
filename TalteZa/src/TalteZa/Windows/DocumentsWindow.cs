/*
 * Application windows for documents. The base window has no export attribute and a null KindGroup.
 * Three exported subclasses for sale, purchase and warehouse documents override the caption,
 * availability and KindGroup, while keeping the inherited icon and order 4. CreateContent passes
 * the KindGroup of whichever window is open into a new DocumentsPageVM.
 */
using ELMEVEX.App.Mobile;
using ELMEVEX.App.Windows;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Modules.CRM.Clients.ViewModels;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.Resources;
using Allaren.UI.Windows;
using Xamarin.Forms;

namespace TalteZa.Windows
{
    #region DocumentsWindow

    public class DocumentsWindow : Allaren.UI.Windows.VendoAppWindowBase
    {
        public override string Caption => Names.Documents;
        public override object Image => AppIcons.Documents;
        public override float Order => 4f;

        /// <summary>
        /// Availability is checked without a group here, while each subclass checks its own group.
        /// </summary>
        public override bool Available => DocumentsPageVM.PageAvailable();
        /// <summary>
        /// default for this nullable type is null, meaning no group filter is set on the page.
        /// </summary>
        public virtual EDocumentKindGroup? KindGroup => default;

        public override dynamic CreateContent(IAppWindowContainer container)
        {
            // Unlike ClientsWindow, the page view model is returned directly, without a
            // UIModelContext wrapper.
            return new DocumentsPageVM()
                {
                    KindGroup = KindGroup
                }
                ;
        }
    }

    #endregion

    [Allaren.Framework.VendoAppWindowExport()]
    public class SaleDocumentsWindow : DocumentsWindow
    {
        public override string Caption => Names.SaleDocuments;
        public override bool Available => DocumentsPageVM.PageAvailable(EDocumentKindGroup.Sale);
        public override EDocumentKindGroup? KindGroup => EDocumentKindGroup.Sale;
    }


    [Allaren.Framework.VendoAppWindowExport()]
    public class PurchaseDocumentsWindow : DocumentsWindow
    {
        public override string Caption => Names.PurchaseDocuments;
        public override bool Available => DocumentsPageVM.PageAvailable(EDocumentKindGroup.Purchase);
        public override EDocumentKindGroup? KindGroup => EDocumentKindGroup.Purchase;
    }


    [Allaren.Framework.VendoAppWindowExport()]
    public class WarehouseDocumentsWindow : DocumentsWindow
    {
        public override string Caption => Names.WarehouseDocuments;
        public override bool Available => DocumentsPageVM.PageAvailable(EDocumentKindGroup.Warehouse);
        public override EDocumentKindGroup? KindGroup => EDocumentKindGroup.Warehouse;
    }
}
