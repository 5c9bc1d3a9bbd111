/*
 * Turns application links under "/page" into opened pages. Each public method builds a page view
 * model, optionally selects a tab, and applies filters before showing it as a dialog. The tabbed
 * Show overload parses and sets the tab first, then hands off to the plain overload. The plain
 * overload checks availability, pushes query-string filters into the active list and shows the
 * page. Reports goes its own way: it looks up a mobile report definition by template id and opens
 * it.
 */
using System;
using System.Linq;
using ELMEVEX.Utils;
using Allaren.API.DTO.Interfejsy.Raporty;
using TalteZa.Entities;
using TalteZa.Modules.CRM.Clients.ViewModels;
using TalteZa.Modules.CRM.Emails.ViewModels;
using TalteZa.Modules.CRM.Events.ViewModels;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.Modules.Articles.ViewModels;
using TalteZa.Modules.Orders.ViewModels;
using TalteZa.Modules.Reports;
using TalteZa.UI.ViewModels;
using Allaren.Logic;
using Allaren.UI;
using Allaren.UI.ViewModels;
using Allaren.Utils;
using TalteZa.Modules.CashRegisters.ViewModels;

namespace TalteZa.Modules.ApplicationShortcuts.LinkControllers
{
    [LinkController("/page")]
    public class ShortcutsLinkController : ILinkController
    {
        public void Events(string tab, string filters)
        {
            Show(new EventsPageVM(), tab, filters);
        }

        public void SaleDocuments(string tab, string filters)
        {
            ShowDocuments(EDocumentKindGroup.Sale, tab, filters);
        }

        public void PurchaseDocuments(string tab, string filters)
        {
            ShowDocuments(EDocumentKindGroup.Purchase, tab, filters);
        }

        public void WarehouseDocuments(string tab, string filters)
        {
            ShowDocuments(EDocumentKindGroup.Warehouse, tab, filters);
        }

        public void Documents(string tab, string filters)
        {
            // No kind group is passed, so DocumentsPageVM is left without a KindGroup restriction
            // here.
            ShowDocuments(null, tab, filters);
        }

        public void Emails(string tab, string filters)
        {
            Show(new EmailsPageVM(), tab, filters);
        }

        public void Orders(string tab, string filters)
        {
            Show(new OrdersPageVM(), tab, filters);
        }

        /// <summary>
        /// Clients, Articles and CashRegister take no tab argument, so they use the non-tabbed Show
        /// overload.
        /// </summary>
        public void Clients(string filters)
        {
            Show(new ClientsPageVM(), filters);
        }

        public void Articles(string filters)
        {
            Show(new ArticlesPageVM(), filters);
        }

        public void CashRegister(string filters)
        {
            Show(new CashRegisterPageVM(), filters);
        }

        public void Reports(int id)
        {
            // Only the template id is set on the query. FirstOrDefault yields null when no mobile
            // definition matches, and that null is passed straight to ReportVM.
            var definition = new RaportDefinicjaZapytanieDTO { SzablonID = id };
            AllarenUIManager.ShowDialog(new ReportVM(Allaren.Logic.ProfileManager.Instance.Api.AllarenUserContext.InterfejsyRaporty.DefinicjeMobilne(definition).FirstOrDefault()));
        }

        private void ShowDocuments(EDocumentKindGroup? kindGroup, string tab, string filters)
        {
            Show(new DocumentsPageVM { KindGroup = kindGroup }, tab, filters);
        }

        /// <summary>
        /// T is the page's tab enum. Any tab string that DataHelper.TryParse rejects, or that names
        /// a tab the page does not offer, raises a plain Exception before anything is shown.
        /// </summary>
        private void Show<T>(AllarenPageWithTabsVM<T> viewModel, string tab, string filters) where T : struct
        {
            ELMEVEX.Utils.Guard.ArgumentNotNull(viewModel, nameof(viewModel));

            T tabParsed;
            if (!DataHelper.TryParse(tab, out tabParsed) || !viewModel.IsTabAvailable(tabParsed))
                throw new Exception("Zakładka nie jest dostępna");

            // The tab is set before the plain Show runs, so GetActiveList there is asked after the
            // requested tab has been selected.
            viewModel.SetActiveTab(tabParsed);
            Show(viewModel, filters);
        }

        private void Show(AllarenPageVM viewModel, string filters)
        {
            ELMEVEX.Utils.Guard.ArgumentNotNull(viewModel, nameof(viewModel));

            // An unavailable page raises a plain Exception instead of opening.
            if (!viewModel.Available)
                throw new Exception("Widok nie jest dostępny");

            var activeList = viewModel.GetActiveList();
            if(activeList != null)
            {
                var filter = activeList.Filter?.Filter;
                // Filters are applied only when the link carries a non-empty filters string and
                // the active list already has a filter model. Otherwise the list keeps its
                // existing filter. The string is parsed as a query string, so "a=1&b=2" becomes
                // the dictionary {a:1, b:2}.
                if (!string.IsNullOrEmpty(filters) && filter != null)
                    activeList.Filter.ChangeFilter(new HttpValueCollection(filters, true).ToDictionary(x => x.Key, x => x.Value));
            }

            AllarenUIManager.ShowDialog(viewModel);
        }
    }
}
