/*
 * Controller for pages that list entities. Its commands act on the page view model's active list:
 * filtering, shortcut creation, and extra commands from the main-list definitions for TEntity.
 * Filter, CanFilter and the filter icon all go through vm.GetActiveList(). With no active list,
 * filtering does nothing, is reported unavailable, and the icon uses the default color.
 */
using System;
using ELMEVEX;
using ELMEVEX.Drawing;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Vendo.API.DTO.Program.TalteZa;
using TalteZa.Logic;
using TalteZa.Modules.CustomViews;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Resources;
using TalteZa.UI.ViewModels;
using Allaren.UI;
using Allaren.UI.Controllers;
using Allaren.UI.ViewModels;

namespace TalteZa.UI.Controllers
{
	public class ListAllEntityController<TEntity> : VendoBaseController, ICustomUICommandManagerProvider where TEntity: class
    {
        /// <summary>
        /// The default manager is built for TalteZaVM, not for VendoPageVM. Each definition command
        /// opens ViewProcedureVM at definition.Adres with no parameters, and the argument passed to
        /// the command is ignored.
        /// </summary>
        public IUICommandManager GetUICommandManager(Type modelType)
        {
            var commandManager = UICommandManagerProvider.GetDefaultUICommandManager(this, typeof(TalteZaVM));

            var definitions = CustomViewHelper.GetMainListDefinitions(typeof(TEntity));
            if (definitions != null)
            {
                foreach (var definition in definitions)
                {
                    var cmd = new UIDelegateCommand<TalteZaVM>(RandomHelper.NextIdentity(5), definition.NazwaWyswietlana, _ => UIManager.ShowView(new ViewProcedureVM(definition.Adres)));

                    commandManager.RegisterCommand(cmd);
                }
            }

            return commandManager;
        }

        [UIAction(ImageMethod = nameof(GetShowFilterImage))]
        [UIDisplay(typeof(Names))]
		public virtual void Filter(VendoPageVM vm)
		{
			vm.GetActiveList()?.ShowFilter();
		}

		public virtual IUICommandStatus CanFilter(VendoPageVM vm)
		{
			return CreateStatus(vm.GetActiveList()?.SupportFilter ?? false);
		}

		public ELMEVEX.Drawing.IconWithColor GetShowFilterImage(VendoPageVM vm)
		{
			// The icon is red only when the whole chain exists and the filter is active. A null
			// anywhere in the chain gives the default color.
			return vm.GetActiveList()?.Filter?.Filter?.IsActive == true ? AppIcons.Filter.Color(AppColors.Red) : AppIcons.Filter.Color(StyleColor.Default);
		}

        [UIAction(Behavior = UIActionBehavior.None)]
        public virtual void CreateShortcut(VendoPageVM vm)
        {
            CardManager.ShowCreateApplicationShortcutCard(vm);
        }

        public virtual IUICommandStatus CanCreateShortcut(VendoPageVM vm)
        {
            // Same rule as the entity controller: the app must be online and the page must have a
            // non-empty Address.
            return CreateStatus(AppContext.IsOnline && !string.IsNullOrEmpty(vm?.Address));
        }
    }
}
