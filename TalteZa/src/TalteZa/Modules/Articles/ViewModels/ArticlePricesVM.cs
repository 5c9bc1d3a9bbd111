/*
 * Lists the prices of one article. It loads rows from the price repository and wraps each row in
 * ArticlePricesItemVM.
 */
namespace TalteZa.Modules.Articles.ViewModels
{
    using System;
    using ELMEVEX.Utils;
    using Allaren.Collections.ObjectModel;
    using Vendo.Entities;
    using TalteZa.Data;
    using TalteZa.Entities;
    using TalteZa.Models.Articles;
    using TalteZa.Modules.Articles.Controllers;
    using Allaren.UI.ViewModels;

    [UIController(typeof(ArticlePricesController))]
    public class ArticlePricesVM : ListVM
    {
        /// <summary>
        /// The id is supplied as a function rather than a number, so each load asks for the current
        /// article id instead of one fixed at construction.
        /// </summary>
        public ArticlePricesVM(Func<int> articleIdProvider)
           : base(false)
        {
            Guard.ArgumentNotNull(articleIdProvider, "articleIdProvider");

            // The first lambda ignores its argument and calls articleIdProvider on every
            // invocation.
            Items = new ReportSource<ArticlePriceListItemModel, ArticlePricesItemVM>(
                x => UnitOfWork.Instance.ArticlePriceRepository.GetArticlePriceList(articleIdProvider()),
                x => new ArticlePricesItemVM(x));
        }
    }
}
