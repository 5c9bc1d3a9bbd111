/*
 * Article card with five tabs: general data, prices, stock states, pictures and files. Each tab is
 * ordered by UILayout, and its content is created on first read and then reused. The active tab
 * name is kept in GroupTabsActiveTab. The prices, states and files lists receive a lambda that
 * reads Model.Id when invoked, so they see the id current at that moment, or 0 for an unsaved
 * article.
 */
using Vendo.API.DTO.Pracownicy.Uprawnienia;
using Vendo.API.DTO;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.Articles.Controllers;
using TalteZa.Modules.Media;
using TalteZa.Resources;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using ELMEVEX;

namespace TalteZa.Modules.Articles.ViewModels
{
    [UIController(typeof(ArticleController))]
    public class ArticleVM : LogicEntityVM<Article>
    {
        private ArticleGeneralVM _general;
        private ListVM _prices;
        private ListVM _states;
        private ArticleImagesVM _images;
        private ListVM _attachmentsAndObjectFiles;

        [UIGroup(ActiveGroupProperty = nameof(GroupTabsActiveTab))]
        public string GroupTabs => "Tabs";

        [UIBrowsable(false)]
        public string GroupTabsActiveTab { get; set; }

        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(0)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.ThList))]
        public string GroupGeneral => Names.General;

        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(1)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Money))]
        public string GroupPrices => Names.Prices;

        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(2)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Warehouse))]
        public string GroupStates => Names.States;

        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(3)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Image))]
        public string GroupImages => Names.Photos;

        /// <summary>
        /// The pictures tab can be read only while online; offline this is false.
        /// </summary>
        public bool GroupImagesCanRead => AppContext.IsOnline;

        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(4)]
        public string GroupAttachmentsAndFiles => "Pliki";

        /// <summary>
        /// Files need both an online connection and an article that already exists.
        /// </summary>
        public bool GroupArticleFilesCanRead => AppContext.IsOnline && Model.IsCreated();

        [UIGroup(nameof(GroupGeneral))]
        [UILayout]
        [UILabel(Show = false)]
        public ArticleGeneralVM General => GetOrCreateChild<ArticleGeneralVM>(ref _general);

        [UIGroup(nameof(GroupPrices))]
        [UILayout]
        public ListVM Prices => _prices ??= new ArticlePricesVM(() => Model.Id.GetValueOrDefault());

        /// <summary>
        /// Reading prices depends on the Towary_pobieraniecen permission.
        /// </summary>
        public bool PricesCanRead => VendoPermissionManager.HasPermission(UprawnienieTyp.Towary_pobieraniecen);

        [UIGroup(nameof(GroupStates))]
        [UILayout]
        public ListVM States => _states ??= new ArticleStatesVM(() => Model.Id.GetValueOrDefault());

        [UIGroup(nameof(GroupImages))]
        [UILayout(RowSizeMode = SizeMode.Expand)]
        [UILabel(Show = false)]
        public ArticleImagesVM Images => GetOrCreateChild<ArticleImagesVM>(ref _images);

        [UIGroup(nameof(GroupAttachmentsAndFiles))]
        [UILayout]
        public ListVM AttachmentsAndObjectFiles => GetOrCreateChild(ref _attachmentsAndObjectFiles, ()
            => new AttachmentsAndObjectFilesVM(() => Model.Id.GetValueOrDefault(), TypDanychRekordu.Towary));

        public ArticleVM(Article article) : base(article)
        {
        }

        /// <summary>
        /// A label is built only for an unsaved article whose base name is empty. It is the kind
        /// name if FirstNotNullOrEmpty finds it non-empty, otherwise the literal "Nowy towar".
        /// </summary>
        public override string ToString()
        {
            var name = base.ToString();

            if (Model.IsCreated() || !string.IsNullOrEmpty(name))
            {
                return name;
            }

            return DataHelper.FirstNotNullOrEmpty(ArticleHelper.GetKindName(Model.EKind), @"Nowy towar");
        }
    }
}
