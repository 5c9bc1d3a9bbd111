/*
 * Builds a selection list of every article kind that ArticleHelper reports as supported, with the
 * same integer ids and names as the create-time list.
 */
namespace TalteZa.Modules.Articles.ViewModels
{
    using Allaren.UI.ViewModels;

    public class ArticleKindsVM : SelectDisplayVM
    {
        public ArticleKindsVM()
            : base(false, false)
        {
            foreach (Vendo.API.DTO.Magazyn.TowarRodzaj item in ArticleHelper.GetSupportedKinds())
            {
                Items.Add(new DisplayVM((int)item, ArticleHelper.GetKindName(item)));
            }
        }

        public override string ToString()
        {
            return Resources.Names.ArticleKinds;
        }
    }
}
