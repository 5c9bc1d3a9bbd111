/*
 * List of one article's prices whose rows come from the price repository and are wrapped in
 * ArticlePricesItemVM, with list settings kept between uses.
 */
using System;
using FenraNix.UI.Annotations;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Modules.Warehouses.Data.Models;
using Allaren.Modules.Warehouses.Data.Repositories;
using Allaren.Modules.Warehouses.UI.Controllers;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.Modules.Warehouses.UI.ViewModels
{
    [UIController(typeof(ArticlePricesController))]
    public class ArticlePricesVM : ListVM
    {
        public override bool PersistListSettings => true;

        public ArticlePricesVM(Func<int> articleIdProvider) : base(false)
        {
            VendoGuard.ArgumentNotNull(articleIdProvider, nameof(articleIdProvider));

            // The article id is read through the provider each time the source loads rather than
            // fixed at construction, and the repository call runs synchronously inside a completed
            // task.
            Items = new ReportSource<ArticlePriceListItemModel, ArticlePricesItemVM>(
                x => System.Threading.Tasks.Task.FromResult(VendoUnitOfWork.Instance.GetRepository<IArticlePriceRepository>().GetArticlePriceList(articleIdProvider())),
                x => new ArticlePricesItemVM(x));
        }
    }
}
