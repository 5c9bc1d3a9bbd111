/*
 * Lists stock levels of one article per warehouse. Rows come from the state repository for
 * whatever id articleIdProvider returns at load time and are wrapped in ArticleStatesItemVM.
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

    [UIController(typeof(ArticleStatesController))]
    public class ArticleStatesVM : ListVM
    {
        public ArticleStatesVM(Func<int> articleIdProvider)
           : base(false)
        {
            Guard.ArgumentNotNull(articleIdProvider, "articleIdProvider");

            Items = new ReportSource<ArticleStateListItemModel, ArticleStatesItemVM>(
                x => UnitOfWork.Instance.ArticleStateRepository.GetArticleStates(articleIdProvider()),
                x => new ArticleStatesItemVM(x));
        }
    }
}
