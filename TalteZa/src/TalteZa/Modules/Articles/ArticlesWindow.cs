/*
 * Registers an exported Articles window with a caption, an icon and sort order 5. It is available
 * when ArticlesPageVM.PageAvailable says so, and each CreateContent call wraps a new
 * ArticlesPageVM in a UIModelContext.
 */
using Allaren.Framework;
using Allaren.UI.Windows;
using ELMEVEX.App.Windows;
using FenraNix.UI.Design;
using TalteZa.Resources;
using TalteZa.Modules.Articles.ViewModels;

namespace TalteZa.Modules.Articles
{
    [AllarenAppWindowExport]
    public class ArticlesWindow : AllarenAppWindowBase
    {
        public override string Caption => Names.Articles;

        public override object Image => AppIcons.Articles;

        public override float Order => 5f;

        public override bool Available => ArticlesPageVM.PageAvailable;

        public override object CreateContent(IAppWindowContainer container)
        {
            return new FenraNix.UI.UIModelContext(new ArticlesPageVM());
        }
    }
}
