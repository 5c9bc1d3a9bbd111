/*
 * Builds a selection list of the article kinds that may be chosen when creating an article, and
 * titles the list with the article-kinds name.
 */
namespace TalteZa.Modules.Articles.ViewModels
{
    using Allaren.UI.ViewModels;

    public class ArticleKindsForCreateVM : SelectDisplayVM
    {
        public ArticleKindsForCreateVM()
            : base(false, false)
        {
            foreach (Vendo.API.DTO.Magazyn.TowarRodzaj item in ArticleHelper.SupportedKindsForCreate)
            {
                // The enum value cast to int becomes the entry id, so a selected id maps back to
                // TowarRodzaj with a cast.
                Items.Add(new DisplayVM((int)item, ArticleHelper.GetKindName(item)));
            }
        }

        public override string ToString()
        {
            return Resources.Names.ArticleKinds;
        }
    }
}
