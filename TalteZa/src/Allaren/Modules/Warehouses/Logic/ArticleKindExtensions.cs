using System.Linq;
using TalteZa.Modules.Articles;

namespace Allaren.Modules.Warehouses.Logic
{
    /// <summary>
    /// An article kind of the dictionary (<see cref="IBasicData"/> whose Id is a <see cref="TowarRodzaj"/>) as the article lists offer it:
    /// active when the app handles the kind, and supported for a document kind as <see cref="ArticleHelper.GetSupportedKinds"/> says.
    /// </summary>
    public static class ArticleKindExtensions
    {
        extension(IBasicData kind)
        {
            public bool IsActive => ArticleHelper.GetSupportedKinds().Contains((TowarRodzaj)kind.Id);

            public bool GetIsSupportedForDocumentKind(EDocumentKind documentKind)
                => ArticleHelper.GetSupportedKinds(documentKind)?.Contains((TowarRodzaj)kind.Id) == true;
        }

        /// <summary>The article kind of the dictionary with the kind's number (its Name is the kind's name).</summary>
        public static IBasicData GetKindInfo(this TowarRodzaj kind) => VendoDictionaries.GetArticleKind((int)kind);
    }
}
