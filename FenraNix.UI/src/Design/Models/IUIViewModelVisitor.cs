/*
 * Declares one Visit method for each kind of view model handled: pages, layouts, views, collection
 * views, groups, simple controls, form groups and data controls. Each method returns object, so an
 * implementation decides what it builds.
 */
using FenraNix.UI.Design.ViewModels;

namespace FenraNix.UI.Design.Models
{
    public interface IUIViewModelVisitor
    {
        object VisitContentPageModel(UIContentPageModel model);
        /// <summary>
        /// These five methods all take UIMultiPageModel, so the page style is set by which method
        /// the model calls, not by the argument's type.
        /// </summary>
        object VisitTabbedPageModel(UIMultiPageModel model);
        object VisitNavigationTabbedPageModel(UIMultiPageModel model);
        object VisitCarouselPageModel(UIMultiPageModel model);
        object VisitWorkspacePageModel(UIMultiPageModel model);
        object VisitWidgetsPageModel(UIMultiPageModel model);

        object VisitGridLayoutModel(UIGridLayoutModel model);
        object VisitStackLayoutModel(UIStackLayoutModel model);
        object VisitWrapLayoutModel(UIWrapLayoutModel model);

        object VisitContentViewModel(UIContentViewModel model);
        object VisitScrollViewModel(UIScrollViewModel model);
        object VisitFrameViewModel(UIFrameViewModel model);

        object VisitCollectionMasterDetailViewModel(UICollectionMasterDetailViewModel model);
        object VisitCollectionWithFiltersViewModel(UICollectionWithFiltersViewModel model);

        object VisitGroupViewModel(UIGroupViewModel model);
        object VisitPageViewModel(UIPageViewModel model);

        object VisitLabelModel(UILabelModel model);
        object VisitTextModel(UITextModel model);
        object VisitButtonModel(UIButtonModel model);
        object VisitToolboxModel(UIToolboxModel model);
        object VisitSearchBarModel(UISearchBarModel model);

        object VisitFormGroupModel(UIFormGroupModel model);

        object VisitDataControlModel(UIDataControlModel model);
    }
}
