/*
 * Opens application pages from links for a controller marked with the "/page" link-controller
 * attribute. Each public action creates a page view model through AllarenAsyncClassFactory,
 * passing an order type, document kind group or event kind as its initialization parameter, while
 * Reports shows a report dialog instead. Tabbed pages go through Show<T>, which parses and
 * activates the tab before the plain Show. If linkId names a stored shortcut, Show captions the
 * page with the shortcut's name and gives the active list a per-shortcut filter, loaded from saved
 * settings or the shortcut address, before putting the page in the main window.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Allaren.Framework;
using Allaren.Links;
using Allaren.API;
using Allaren.API.DTO.Interfejsy.Raporty;
using Allaren.Data;
using Allaren.Data.Filters;
using Allaren.Data.Repositories;
using Allaren.Modules.ApplicationShortcuts.Data.Repositories;
using Allaren.Modules.CashRegisters.UI.ViewModels;
using Allaren.Modules.CRM.Clients.UI.ViewModels;
using Allaren.Modules.CRM.Emails.UI.ViewModels;
using Allaren.Modules.CRM.Events.UI.ViewModels;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Modules.Documents.UI.ViewModels;
using Allaren.Modules.Orders.Data.Entities;
using Allaren.Modules.Orders.UI.ViewModels;
using Allaren.Modules.Warehouses.UI.ViewModels;
using Allaren.UI;
using Allaren.UI.ViewModels;
using FenraNix.UI.Components;
using Allaren.Utils;
using HttpValue = Allaren.Utils.HttpValue;

namespace Allaren.Modules.ApplicationShortcuts.UI.LinkControllers
{
    [LinkController("/page")]
    public class ShortcutsLinkController : ILinkController
    {
        public async Task Events(string tab, int? linkId)
        {
            await ShowEvents(tab, linkId);
        }
        public async Task SaleDocuments(string tab, int? linkId)
        {
            await ShowDocuments(EDocumentKindGroup.Sale, tab, linkId);
        }
        public async Task PurchaseDocuments(string tab, int? linkId)
        {
            await ShowDocuments(EDocumentKindGroup.Purchase, tab, linkId);
        }
        public async Task WarehouseDocuments(string tab, int? linkId)
        {
            await ShowDocuments(EDocumentKindGroup.Warehouse, tab, linkId);
        }
        public async Task Documents(string tab, int? linkId)
        {
            await ShowDocuments(null, tab, linkId);
        }
        public async Task Emails(string tab, int? linkId)
        {
            var viewModel = await AllarenAsyncClassFactory.Create<EmailsPageVM>();
            await Show<TalteZa.Modules.CRM.Emails.ViewModels.EmailsPageType>(viewModel, tab, linkId);
        }
        public async Task Orders(string tab, int? linkId)
        {
            // A null order type is passed here, while the actions below each pass one EOrderType;
            // order pages do not read the tab argument.
            var viewModel = await AllarenAsyncClassFactory.Create<OrdersPageVM>(x => x.SetInitializationParameters(null));
            await Show(viewModel, linkId);
        }
        public async Task ProjectOrders(string tab, int? linkId)
        {
            var viewModel = await AllarenAsyncClassFactory.Create<OrdersPageVM>(x => x.SetInitializationParameters(EOrderType.Project));
            await Show(viewModel, linkId);
        }
        public async Task ProcessOrders(string tab, int? linkId)
        {
            var viewModel = await AllarenAsyncClassFactory.Create<OrdersPageVM>(x => x.SetInitializationParameters(EOrderType.Process));
            await Show(viewModel, linkId);
        }
        public async Task ProductionOrders(string tab, int? linkId)
        {
            var viewModel = await AllarenAsyncClassFactory.Create<OrdersPageVM>(x => x.SetInitializationParameters(EOrderType.Production));
            await Show(viewModel, linkId);
        }
        public async Task ServiceOrders(string tab, int? linkId)
        {
            var viewModel = await AllarenAsyncClassFactory.Create<OrdersPageVM>(x => x.SetInitializationParameters(EOrderType.Service));
            await Show(viewModel, linkId);
        }
        public async Task Clients(int? linkId)
        {
            var viewModel = await AllarenAsyncClassFactory.Create<ClientsPageVM>();
            await Show(viewModel, linkId);
        }
        public async Task Articles(int? linkId)
        {
            var viewModel = await AllarenAsyncClassFactory.Create<ArticlesPageVM>();
            await Show(viewModel, linkId);
        }
        public async Task CashRegister(int? linkId)
        {
            var viewModel = await AllarenAsyncClassFactory.Create<CashRegisterPageVM>();
            await Show(viewModel, linkId);
        }
        /// <summary>
        /// id is the report template; the mobile definitions for it are fetched from the API on the
        /// thread pool, and the first one, or null if none came back, is handed to a ReportVM
        /// dialog.
        /// </summary>
        public async Task Reports(int id)
        {
            var parameters = new RaportDefinicjaZapytanieDTO { SzablonID = id };
            var data = await Task.Run(() => AllarenApi.InterfejsyRaporty.DefinicjeMobilne(parameters, null));
            var definition = data.FirstOrDefault();
            AllarenUIManager.ShowDialog(new ReportVM(definition));
        }

        private async Task ShowEvents(string tab, int? linkId)
        {
            // The tab is tried first as a numeric event kind and only then as an EventsListKind,
            // so "3" opens events of kind 3; a tab matching neither gets an error message rather
            // than an exception.
            if (AllarenDataHelper.TryParse(tab, out int eventKind))
            {
                var viewModel = await AllarenAsyncClassFactory.Create<EventsPageVM>(x => x.SetInitializationParameters(eventKind));
                await Show(viewModel, linkId);
            }
            else if (AllarenDataHelper.TryParse(tab, out EventsListKind listKind))
            {
                var viewModel = await AllarenAsyncClassFactory.Create<EventsPageVM>(x => x.SetInitializationParameters(listKind));
                await Show(viewModel, linkId);
            }
            else
            {
                AllarenUIManager.ShowMessage(this, DataStateType.Error, "Odnośnik ma nieprawidłowy format");
            }
        }
        private async Task ShowDocuments(EDocumentKindGroup? kindGroup, string tab, int? linkId)
        {
            var viewModel = await AllarenAsyncClassFactory.Create<DocumentsPageVM>(x => x.SetInitializationParameters(kindGroup));
            await Show<DocumentsPageTab>(viewModel, tab, linkId);
        }

        /// <summary>
        /// Throws when the tab does not parse to T or the page reports that tab unavailable;
        /// SetActiveTab runs before the inner Show, which then reads the list through
        /// GetActiveList.
        /// </summary>
        private async Task Show<T>(AllarenPageWithTabsVM<T> viewModel, string tab, int? linkId) where T : struct
        {
            AllarenGuard.ArgumentNotNull(viewModel, nameof(viewModel));

            if (!DataHelper.TryParse(tab, out T tabType) || !viewModel.IsTabAvailable(tabType))
                throw new Exception("Zakładka nie jest dostępna");

            viewModel.SetActiveTab(tabType);

            await Show(viewModel, linkId);
        }
        private async Task Show(AllarenPageVM viewModel, int? linkId)
        {
            AllarenGuard.ArgumentNotNull(viewModel, nameof(viewModel));

            // An unavailable page throws here, so nothing is shown.
            if (!viewModel.Available)
                throw new Exception("Widok nie jest dostępny");

            var list = viewModel.GetActiveList();
            // Shortcut settings apply only when the active list has a filter model and a linkId
            // came with the link; a linkId naming no stored shortcut leaves the page as it is.
            if (list?.Filter?.Filter != null && linkId.HasValue)
            {
                var shortcut = await AllarenUnitOfWork.Instance.GetRepository<IApplicationShortcutRepository>().Get(linkId.Value);
                if (shortcut != null)
                {
                    viewModel.RelatedApplicationShortcutId = shortcut.Id;
                    viewModel.AdditionalCaption = shortcut.Name;

                    // The suffix gives each shortcut a filter name distinct from the list's own,
                    // e.g. filter name "Docs" and shortcut 7 give "Docs_shortcutid=7"; AutoSave is
                    // switched off after the rename.
                    var filterName = list.Filter.FilterName + string.Format("_shortcutid={0}", shortcut.Id);
                    list.Filter.ChangeFilterName(filterName);
                    list.Filter.AutoSave = false;

                    // Saved settings under the renamed filter's key take precedence; only when
                    // none exist is the "filters" parameter of the shortcut's Address decoded into
                    // key/value pairs and applied.
                    var settings = await AllarenUnitOfWork.Instance.GetRepository<IListFilterRepository>().GetValue(list.Filter.Filter.GetType(), list.Filter.FilterKey);
                    if (settings != null)
                    {
                        list.Filter.ChangeFilter(settings as Allaren.UI.ViewModels.IFilter);
                    }
                    else
                    {
                        // Address must be non-empty here, since GetParameterValueFromLink throws
                        // on a null or empty link.
                        var filtersParameter = GetParameterValueFromLink(shortcut.Address, "filters", urlEncoded: true);
                        if (!string.IsNullOrEmpty(filtersParameter))
                            list.Filter.ChangeFilter(new HttpValueCollection(filtersParameter, urlEncoded: true).ToDictionary(x => x.Key, x => x.Value));
                    }
                }
            }

            // With no main window the page is built but not shown.
            AllarenApp.MainWindow?.ShowContent(viewModel);
        }

        /// <summary>
        /// Returns the first value of parameterName in the query of a link or bare query, or null
        /// when the text has no '?' or the query is empty; both arguments must be non-empty. An
        /// absolute, non-file URI yields Uri.Query; any other text is cut from its first '?' with
        /// the fragment after '#' dropped, so "page/docs?tab=1#top" gives "?tab=1".
        /// </summary>
        public string GetParameterValueFromLink(string linkOrQuery, string parameterName, bool urlEncoded)
        {
            AllarenGuard.ArgumentNotNullOrEmpty(linkOrQuery, nameof(linkOrQuery));
            AllarenGuard.ArgumentNotNullOrEmpty(parameterName, nameof(parameterName));

            string query = null;
            if (linkOrQuery.Contains("?")) query = Uri.TryCreate(linkOrQuery, UriKind.Absolute, out var uri) && !uri.IsFile ? uri.Query : linkOrQuery.Substring(linkOrQuery.IndexOf('?')).Split('#')[0];
            if (string.IsNullOrEmpty(query)) return null;

            var parameters = new HttpValueCollection(query, urlEncoded);
            return parameters.GetValues(parameterName).FirstOrDefault();
        }
    }
}
