using Allaren.Modules.Warehouses.UI.ViewModels;
using Allaren.UI.Controllers;

namespace Allaren.Modules.Warehouses.UI.Controllers
{
    /// <summary>The controller of the article card (<see cref="ArticleVM"/>): Ok and Apply save the article where its data may be edited.</summary>
    public class ArticleController : EntityEditableController<ArticleVM, TalteZa.Entities.Article>
    {
        public IUICommandStatus CanOk(ArticleVM vm) => CreateStatus(vm.General.CanWrite);

        public IUICommandStatus CanApply(ArticleVM vm) => CreateStatus(vm.General.CanWrite);
    }
}
