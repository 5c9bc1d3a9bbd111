/*
 * Page view model for the articles page: it holds the articles list, reports itself available only
 * when profile, permissions and settings allow, and names itself for display. It is meant to be
 * built by the async factory, whose InitializeAsync call creates the list and registers it as a
 * child.
 */
using System;
using FenraNix.UI.Annotations;
using Allaren.Data;
using Allaren.Data.Settings;
using Allaren.Framework;
using Allaren.Modules.Profiles.Logic;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.Modules.Warehouses.UI.ViewModels
{
    [UIController(typeof(Controllers.ArticlesPageController))]
    public class ArticlesPageVM : VendoPageVM, IInitializeAsync
    {
        public override bool Available => PageAvailable;
        public override TalteZaPageType PageType => TalteZaPageType.Articles;

        [UILayout(20)]
        [System.ComponentModel.DisplayName("Towary")]
        public ListVM Articles { get; private set; }

        /// <summary>
        /// Calling this constructor directly is a compile error; Articles stays null until
        /// InitializeAsync completes.
        /// </summary>
        [Obsolete("Initalize using VendoAsyncClassFactory", true)]
        public ArticlesPageVM()
        {
        }

        public async System.Threading.Tasks.Task InitializeAsync()
        {
            Articles = await VendoAsyncClassFactory.Create<ArticlesVM>();
            SetChild(Articles);
        }

        public override string ToString()
        {
            return VendoDataHelper.FirstNotNullOrEmpty(base.ToString(), NetTranslationsHelper._TX("Towary"));
        }

        public override ListVM GetActiveList()
        {
            return Articles;
        }

        internal static bool PageAvailable
        {
            get
            {
                // All three conditions must hold; the profile work mode is checked first, and the
                // settings are read again on each access.
                return ProfileManager.Instance.Profile.WorkMode != TalteZaMode.Warehouseman
                        && VendoPermissionManager.CanAccessArticlesModule
                        && VendoSettingsManager.Current.EnableArticles;
            }
        }
    }
}
