/*
 * A live search list over the ERP's universal search. Each search turns the typed text into a
 * query and returns a lazily loaded array that calls the current user's Szukaj endpoint and maps
 * its results into list item models. Each model is wrapped in UniversalSearchItemVM, which shows
 * title and description and exposes the group. Pressing Enter on a row resolves its link through
 * ApplicationLinkManager and runs it.
 */
using ELMEVEX.UI.Attributes;
using Allaren.Collections.ObjectModel;
using Allaren.Data.Integration;
using TalteZa.Data.Integration;
using TalteZa.Logic;
using TalteZa.Models.UniversalSearch;
using Allaren.Logic;
using Allaren.UI.ViewModels;
using TalteZa.Resources;
using Allaren.Links;

namespace TalteZa.Modules.UniversalSearch
{
    [UIController(typeof(UniversalSearchController))]
    public class UniversalSearchVM : ListVM
    {
        public UniversalSearchVM() : base(autoSearch: true)
        {
            Items = new ReportSource<UniversalSearchListItemModel, UniversalSearchItemVM>(x =>
            {
                var q = VendoQueryHelper.GetUniversalSearchQuery(x);
                return VendoApiLazyArray.Create(q, ProfileManager.Instance.Api.VendoUserContext.Wyszukiwarka.Szukaj, VendoMapper.ReadUniversalSearchListItem);
            }, 
                x => new UniversalSearchItemVM(x));

            EnterAction = () =>
            {
                // Rows with a null or empty link do nothing on Enter, and a link that resolves to
                // null is skipped by the null-conditional call.
                if(FocusedItem is UniversalSearchItemVM vm && !string.IsNullOrEmpty(vm.Model.Link))
                {
                    var link = ApplicationLinkManager.Resolve(vm.Model.Link);
                    link?.Invoke();
                }                
            };
        }

        public override string ToString() => Names.UniversalSearch;
    }

    public class UniversalSearchItemVM
    {
        public UniversalSearchListItemModel Model { get; }

        public string Group => Model.Group;

        [UIListColumn(0), UILayout(0)]
        public string Title => Model.Title;

        [UIListColumn(0), UILayout(1)]
        public string Description => Model.Description;

        public UniversalSearchItemVM(UniversalSearchListItemModel model)
        {
            Model = model;
        }
    }
}
