/*
 * Extends the list controller with one extra command for each main-list definition registered for
 * TEntity. Each command opens a procedure view at that definition's address. These commands are
 * registered on top of the default command manager for ListVM.
 */
using System.Composition;
using ELMEVEX.Data;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Vendo.API.DTO.Program.TalteZa;
using TalteZa.Logic;
using TalteZa.Modules.CustomViews;
using TalteZa.Resources;
using TalteZa.UI.ViewModels;
using Allaren.UI;
using Allaren.UI.ViewModels;

namespace TalteZa.UI.Controllers
{
	public class ListEntityController<TEntity> : ListController, ICustomUICommandManagerProvider where TEntity: class
    {
        public IUICommandManager GetUICommandManager(System.Type modelType)
        {
            var commandManager = UICommandManagerProvider.GetDefaultUICommandManager(this, typeof(ListVM));

            var definitions = CustomViewHelper.GetMainListDefinitions(typeof(TEntity));
            if (definitions != null)
            {
                foreach (var definition in definitions)
                {
                    // Each command gets a fresh identifier from RandomHelper.NextIdentity(5) and
                    // uses the definition's display name. The list view model argument is ignored.
                    var cmd = new UIDelegateCommand<ListVM>(ELMEVEX.RandomHelper.NextIdentity(5), definition.NazwaWyswietlana, x => UIManager.ShowView(new ViewProcedureVM(definition.Adres)));

                    commandManager.RegisterCommand(cmd);
                }
            }

            return commandManager;
        }
    }
}
