/*
 * Opens the Article card for the given id when a /warehouse/articles link is followed.
 */
using TalteZa.Entities;
using TalteZa.Modules.Documents.Logic;
using Allaren.Logic;

namespace TalteZa.Modules.Articles
{
    [LinkController("/warehouse/articles")]
    public class ArticlesLinkController : ILinkController
    {
        public void Show(int id)
        {
            CardManager.ShowCard<Article>(id);
        }
    }
}
