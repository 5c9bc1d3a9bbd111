/*
 * Defines the articles page. It decides whether the page is offered and exposes one article list
 * as the page's active list.
 */
namespace TalteZa.Modules.Articles.ViewModels
{
    using ELMEVEX.UI.Attributes;
    using Vendo.API.DTO.Magazyn;
    using Vendo.Entities;
    using TalteZa.Data;
    using TalteZa.Data.Settings;
    using TalteZa.Entities;
    using TalteZa.Modules.Articles.Controllers;
    using TalteZa.UI.ViewModels;
    using Allaren.Logic;
    using Allaren.UI.ViewModels;

    [UIController(typeof(ArticlesPageController))]
    public class ArticlesPageVM : VendoPageVM
    {
        /// <summary>
        /// All three conditions must hold. They are evaluated left to right on each read, so a
        /// warehouseman profile never reaches the permission or settings checks.
        /// </summary>
        internal static bool PageAvailable =>
            ProfileManager.Instance.Profile.WorkMode != TalteZaMode.Warehouseman
            && VendoPermissionManager.CanAccessArticlesModule
            && SettingsManager.Current.EnableArticles;

        public override bool Available => PageAvailable;
        public override TalteZaPageType PageType => TalteZaPageType.Articles;

        private ListVM _articles;

        /// <summary>
        /// GetOrCreateChild uses _articles as its cache, so the ArticlesVM is built on first
        /// access. GetActiveList goes through this property, so it can trigger that creation.
        /// </summary>
        [UILayout]
        public ListVM Articles => GetOrCreateChild(ref _articles,
            () => new ArticlesVM(null, null, null, null));

        public override string ToString()
        {
            return Resources.Names.Articles;
        }

        public override ListVM GetActiveList()
        {
            return Articles;
        }
    }
}
