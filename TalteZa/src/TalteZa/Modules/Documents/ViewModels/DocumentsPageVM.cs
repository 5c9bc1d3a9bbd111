/*
 * Builds the documents page: one tab per document kind, each holding a document list, with an
 * optional kind group that narrows the page to sale, purchase or warehouse documents. KindGroup
 * decides the page's availability, page type, title and visible tabs. Each tab's CanRead property
 * combines the supported-documents setting, a read permission for that kind and membership in the
 * group. The lists behind the tabs are created on first read and then reused, and PageAvailable
 * can be called without an instance to decide whether the page may be opened at all.
 */
using Zalledor.Common;
using Vendo.API.DTO.Pracownicy.Uprawnienia;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Models;
using TalteZa.Models.Documents;
using TalteZa.Modules.Documents.Controllers;
using TalteZa.Resources;
using TalteZa.UI.ViewModels;
using Allaren.Logic;
using Allaren.UI.ViewModels;
using ELMEVEX.UI.Attributes;
using System;
using System.Linq;
using Controller = TalteZa.Modules.Documents.Controllers.DocumentsPageController;

namespace TalteZa.Modules.Documents.ViewModels
{
    [UIController(typeof(Controller))]
    public class DocumentsPageVM : VendoPageWithTabsVM<DocumentsPageTab>, IViewWithAddress
    {
        /// <summary>
        /// Re-evaluated on each read from the current KindGroup, so setting KindGroup after
        /// construction changes availability.
        /// </summary>
        public override bool Available => PageAvailable(KindGroup);

        public override TalteZaPageType PageType
        {
            get
            {
                // A null or unlisted group maps to the general documents page type, whereas
                // FullName throws for an unlisted non-null group.
                switch (KindGroup)
                {
                    case EDocumentKindGroup.Sale:
                        return TalteZaPageType.SaleDocuments;
                    case EDocumentKindGroup.Purchase:
                        return TalteZaPageType.PurchaseDocuments;
                    case EDocumentKindGroup.Warehouse:
                        return TalteZaPageType.WarehouseDocuments;
                    default:
                        return TalteZaPageType.Documents;
                }
            }
        }

        /// <summary>
        /// Null gives the ungrouped page showing every readable kind; a value restricts
        /// availability, title and tabs to that group.
        /// </summary>
        [UIBrowsable(false)]
        public EDocumentKindGroup? KindGroup { get; set; }

        /// <summary>
        /// ActiveGroupProperty points the UI at GroupTabsActiveTab to hold the selected tab among
        /// the groups below.
        /// </summary>
        [UIGroup(ActiveGroupProperty = nameof(GroupTabsActiveTab))]
        public string GroupTabs => "Tabs";

        [UIBrowsable(false)]
        public string GroupTabsActiveTab { get; set; }

        /// <summary>
        /// Each tab caption, ordered by its UILayout index, is paired with a CanRead property that
        /// evaluates CanReadByKind for its kind.
        /// </summary>
        [UIGroup(nameof(GroupTabs), true), UILayout(0), UIIcon(typeof(AppIcons), "Documents")]
        public string GroupInvoices => Names.Invoices;

        public bool GroupInvoicesCanRead => CanReadByKind(EDocumentKind.Invoice);

        [UIGroup(nameof(GroupTabs), true), UILayout(1), UIIcon(typeof(AppIcons), "Documents")]
        public string GroupReceipts => Names.Receipts;

        public bool GroupReceiptsCanRead => CanReadByKind(EDocumentKind.Receipt);

        [UIGroup(nameof(GroupTabs), true), UILayout(2), UIIcon(typeof(AppIcons), "Documents")]
        public string GroupOffers => Names.Offers;

        public bool GroupOffersCanRead => CanReadByKind(EDocumentKind.Offer);

        [UIGroup(nameof(GroupTabs), true), UILayout(3), UIIcon(typeof(AppIcons), "Documents")]
        public string GroupOrders => Names.Orders;

        public bool GroupOrdersCanRead => CanReadByKind(EDocumentKind.Order);

        [UIGroup(nameof(GroupTabs), true), UILayout(4), UIIcon(typeof(AppIcons), "Documents")]
        public string GroupExternalReceptions => Names.ExternalReceptions;

        public bool GroupExternalReceptionsCanRead => CanReadByKind(EDocumentKind.ExternalReception);

        [UIGroup(nameof(GroupTabs), true), UILayout(5), UIIcon(typeof(AppIcons), "Documents")]
        public string GroupInternalReceptions => Names.InternalReceptions;

        public bool GroupInternalReceptionsCanRead => CanReadByKind(EDocumentKind.InternalReception);

        [UIGroup(nameof(GroupTabs), true), UILayout(6), UIIcon(typeof(AppIcons), "Documents")]
        public string GroupExternalIssues => Names.ExternalIssues;

        public bool GroupExternalIssuesCanRead => CanReadByKind(EDocumentKind.ExternalIssue);

        [UIGroup(nameof(GroupTabs), true), UILayout(7), UIIcon(typeof(AppIcons), "Documents")]
        public string GroupInternalIssues => Names.InternalIssues;

        public bool GroupInternalIssuesCanRead => CanReadByKind(EDocumentKind.InternalIssue);

        [UIGroup(nameof(GroupTabs), true), UILayout(8), UIIcon(typeof(AppIcons), "Documents")]
        public string GroupOwnOrders => Names.OwnOrders;

        public bool GroupOwnOrdersCanRead => CanReadByKind(EDocumentKind.OwnOrder);

        [UIGroup(nameof(GroupTabs), true), UILayout(9), UIIcon(typeof(AppIcons), "Documents")]
        public string GroupProformaInvoices => Names.ProformaInvoices;

        public bool GroupProformaInvoicesCanRead => CanReadByKind(EDocumentKind.ProformaInvoice);

        [UIGroup(nameof(GroupTabs), true), UILayout(10), UIIcon(typeof(AppIcons), "Documents")]
        public string GroupNotificationsOfReceptions => Names.NotificationsOfReceptions;

        public bool GroupNotificationsOfReceptionsCanRead => CanReadByKind(EDocumentKind.NotificationOfReception);

        [UIGroup(nameof(GroupTabs), true), UILayout(11), UIIcon(typeof(AppIcons), "Documents")]
        public string GroupNotificationsOfIssues => Names.NotificationsOfIssues;

        public bool GroupNotificationsOfIssuesCanRead => CanReadByKind(EDocumentKind.NotificationOfIssue);

        /// <summary>
        /// Unlike the other tabs, this caption is a literal string rather than a Names resource.
        /// </summary>
        [UIGroup(nameof(GroupTabs), true), UILayout(12), UIIcon(typeof(AppIcons), "Documents")]
        public string GroupCosts => "KO";

        public bool GroupCostsCanRead => CanReadByKind(EDocumentKind.Cost);

        [UIGroup(nameof(GroupTabs), true), UILayout(13), UIIcon(typeof(AppIcons), "Documents")]
        public string GroupInterWarehouseShifts => Names.InterWarehouseShifts;

        public bool GroupInterWarehouseShiftsCanRead => CanReadByKind(EDocumentKind.InterWarehouseShift);

        [UIGroup(nameof(GroupTabs), true), UILayout(14), UIIcon(typeof(AppIcons), "Documents")]
        public string GroupInternalOrderMinuses => Names.InternalOrders;

        public bool GroupInternalOrderMinusesCanRead => CanReadByKind(EDocumentKind.InternalOrderMinus);

        [UIGroup(nameof(GroupTabs), true), UILayout(15), UIIcon(typeof(AppIcons), "Documents")]
        public string GroupDrafts => Names.Draft;

        /// <summary>
        /// Drafts depend only on the Draft setting, without CanReadByKind, so neither permissions
        /// nor KindGroup hide this tab.
        /// </summary>
        public bool GroupDraftsCanRead => SettingsManager.Current.Draft;

        #region Lists

        private DocumentsVM _invoices;
        /// <summary>
        /// Each list is built on first access through GetOrCreateChild and stored in its backing
        /// field, so later reads return the same instance; every list except Drafts is a
        /// DocumentsVM for one kind.
        /// </summary>
        [UIGroup(nameof(GroupInvoices)), UILayout]
        public DocumentsVM Invoices => GetOrCreateChild(ref _invoices, delegate
        {
            return new DocumentsVM(EDocumentKind.Invoice);
        });

        private DocumentsVM _receipts;
        [UIGroup(nameof(GroupReceipts)), UILayout]
        public DocumentsVM Receipts => GetOrCreateChild(ref _receipts, delegate
        {
            return new DocumentsVM(EDocumentKind.Receipt);
        });

        private DocumentsVM _offers;
        [UIGroup(nameof(GroupOffers)), UILayout]
        public DocumentsVM Offers => GetOrCreateChild(ref _offers, delegate
        {
            return new DocumentsVM(EDocumentKind.Offer);
        });

        private DocumentsVM _orders;
        [UIGroup(nameof(GroupOrders)), UILayout]
        public DocumentsVM Orders => GetOrCreateChild(ref _orders, delegate
        {
            return new DocumentsVM(EDocumentKind.Order);
        });

        /// <summary>
        /// Drafts use their own list type and take no kind argument.
        /// </summary>
        private DocumentsDraftVM _drafts;
        [UIGroup(nameof(GroupDrafts)), UILayout]
        public DocumentsDraftVM Drafts => GetOrCreateChild(ref _drafts, delegate
        {
            return new DocumentsDraftVM();
        });

        private DocumentsVM _externalReceptions;
        [UIGroup(nameof(GroupExternalReceptions)), UILayout]
        public ListVM ExternalReceptions => GetOrCreateChild(ref _externalReceptions, delegate
        {
            return new DocumentsVM(EDocumentKind.ExternalReception);
        });

        private DocumentsVM _internalReceptions;
        [UIGroup(nameof(GroupInternalReceptions)), UILayout]
        public ListVM InternalReceptions => GetOrCreateChild(ref _internalReceptions, delegate
        {
            return new DocumentsVM(EDocumentKind.InternalReception);
        });

        private DocumentsVM _externalIssues;
        [UIGroup(nameof(GroupExternalIssues)), UILayout]
        public DocumentsVM ExternalIssues => GetOrCreateChild(ref _externalIssues, delegate
        {
            return new DocumentsVM(EDocumentKind.ExternalIssue);
        });

        private DocumentsVM _internalIssues;
        [UIGroup(nameof(GroupInternalIssues)), UILayout]
        public DocumentsVM InternalIssues => GetOrCreateChild(ref _internalIssues, delegate
        {
            return new DocumentsVM(EDocumentKind.InternalIssue);
        });

        private DocumentsVM _ownOrders;
        [UIGroup(nameof(GroupOwnOrders)), UILayout]
        public DocumentsVM OwnOrders => GetOrCreateChild(ref _ownOrders, delegate
        {
            return new DocumentsVM(EDocumentKind.OwnOrder);
        });

        private DocumentsVM _proformaInvoices;
        [UIGroup(nameof(GroupProformaInvoices)), UILayout]
        public DocumentsVM ProformaInvoices => GetOrCreateChild(ref _proformaInvoices, delegate
        {
            return new DocumentsVM(EDocumentKind.ProformaInvoice);
        });

        private DocumentsVM _notificationsOfReceptions;
        [UIGroup(nameof(GroupNotificationsOfReceptions)), UILayout]
        public DocumentsVM NotificationsOfReceptions => GetOrCreateChild(ref _notificationsOfReceptions, delegate
        {
            return new DocumentsVM(EDocumentKind.NotificationOfReception);
        });

        private DocumentsVM _costs;
        [UIGroup(nameof(GroupCosts)), UILayout]
        public DocumentsVM Costs => GetOrCreateChild(ref _costs, () => new DocumentsVM(EDocumentKind.Cost));

        private DocumentsVM _notificationsOfIssues;
        [UIGroup(nameof(GroupNotificationsOfIssues)), UILayout]
        public DocumentsVM NotificationsOfIssues => GetOrCreateChild(ref _notificationsOfIssues, delegate
        {
            return new DocumentsVM(EDocumentKind.NotificationOfIssue);
        });

        private DocumentsVM _interWarehouseShifts;
        [UIGroup(nameof(GroupInterWarehouseShifts)), UILayout]
        public DocumentsVM InterWarehouseShifts => GetOrCreateChild(ref _interWarehouseShifts, delegate
        {
            return new DocumentsVM(EDocumentKind.InterWarehouseShift);
        });

        private DocumentsVM _internalOrderMinuses;
        [UIGroup(nameof(GroupInternalOrderMinuses)), UILayout]
        public DocumentsVM InternalOrderMinuses => GetOrCreateChild(ref _internalOrderMinuses, delegate
        {
            return new DocumentsVM(EDocumentKind.InternalOrderMinus);
        });

        #endregion

        [UIListColumn]
        public string FullName
        {
            get
            {
                // Title for the list column and for ToString: the generic documents name when no
                // group is set, otherwise the group's name.
                EDocumentKindGroup? kindGroup = KindGroup;
                if (!kindGroup.HasValue)
                {
                    return Names.Documents;
                }

                switch (kindGroup.GetValueOrDefault())
                {
                    case EDocumentKindGroup.Sale:
                        return Names.Sale;
                    case EDocumentKindGroup.Purchase:
                        return Names.Purchase;
                    case EDocumentKindGroup.Warehouse:
                        return Names.Warehouse;
                    default:
                        throw new NotSupportedException();
                }
            }
        }

        public override string ToString()
        {
            return FullName;
        }

        /// <summary>
        /// Reads the Kind entry from the active tab's metadata; returns null when the active list
        /// is not a DocumentsVM or has no metadata.
        /// </summary>
        public EDocumentKind? GetActiveListKind()
        {
            return (GetActiveList() as DocumentsVM)?.Metadata?.GetValue<EDocumentKind>("Kind");
        }

        /// <summary>
        /// Zwraca wartość określającą, czy strona może zostać otwarta dla danych parametrów
        /// </summary>
        /// <param name="kindGroup">Grupa rodzaju dokumentu, określająca jaki kontekst biznesowy dokumentu</param>
        /// <returns></returns>
        internal static bool PageAvailable(EDocumentKindGroup? kindGroup = null)
        {
            // Baseline for every case: the work mode is not Warehouseman and the permission
            // manager allows the documents module.
            var basicAccess = ProfileManager.Instance.Profile.WorkMode != TalteZaMode.Warehouseman &&
                VendoPermissionManager.CanAccessDocumentsModule;
            if (kindGroup != null)  //Panel otwierany z poziomu menu bocznego
            {
                switch (kindGroup.Value)
                {
                    case EDocumentKindGroup.Sale:
                        return basicAccess && SettingsManager.Current.EnableSaleDocuments;
                    case EDocumentKindGroup.Purchase:
                        // Purchase documents also require the unit of work to be online; each
                        // group also needs its own enable setting.
                        return basicAccess && UnitOfWork.Instance.IsOnline && SettingsManager.Current.EnablePurchaseDocuments;
                    case EDocumentKindGroup.Warehouse:
                        return basicAccess && SettingsManager.Current.EnableWarehouseDocuments;
                    default:
                        // An unrecognized group value makes the page unavailable.
                        return false;
                }
            }
            // Panel otwierany z poziomu zakładki (Documents.Documents.Documents)
            return basicAccess;
        }

        private bool CanReadByKind(EDocumentKind kind)
        {
            // A kind is readable only if it is among the supported documents in settings and the
            // user has the read permission for its numeric kind id; e.g. the Offer tab stays
            // hidden when Offer is missing from SupportedDocuments, even with the permission.
            bool canRead =
                SettingsManager.Current.SupportedDocuments.Any(x => x == kind) &&
                VendoPermissionManager.HasPermission(UprawnienieTyp.Odczyt, (int)kind);

            // On a grouped page, kinds that Document.GetDocumentKindGroup maps to another group
            // are hidden.
            if (KindGroup.HasValue)
            {
                if (Document.GetDocumentKindGroup(kind) != KindGroup)
                {
                    canRead = false;
                }
            }

            return canRead;
        }
    }
}
