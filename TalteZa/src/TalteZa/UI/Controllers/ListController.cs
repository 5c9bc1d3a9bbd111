/*
 * Base controller for list view models. It offers Enter, Filter and Clear commands, each
 * delegating to the ListVM. Filter and Clear are listed in the navigation menu, and their
 * availability follows the list's SupportFilter and CanClear flags.
 */
using System.Composition;
using ELMEVEX.Data;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Logic;
using TalteZa.Resources;
using TalteZa.UI.ViewModels;
using Allaren.Logic;
using Allaren.UI;
using Allaren.UI.Controllers;
using Allaren.UI.ViewModels;

namespace TalteZa.UI.Controllers
{
	[UIController]
    [UINavigationMenu(new[] { "Filter", "Clear" })]
    public abstract class ListController : VendoBaseController
	{
        // Hidden from the UI. It runs the list's EnterAction when one is set and otherwise does
        // nothing.
        [UIBrowsable(false)]
        public void Enter(ListVM vm)
        {
            vm.EnterAction?.Invoke();
        }

        [UIAction(ImageMethod = nameof(GetShowFilterImage))]
		public void Filter(ListVM vm)
		{
			vm.ShowFilter();
		}

		public IUICommandStatus CanFilter(ListVM vm)
		{
			return CreateStatus(vm.SupportFilter);
		}

		public ELMEVEX.Drawing.IconWithColor GetShowFilterImage(ListVM vm)
		{
			// Red marks an active filter. A missing filter object, or an inactive one, gives the
			// default color.
			return vm.Filter?.Filter?.IsActive == true ? AppIcons.Filter.Color(AppColors.Red) : AppIcons.Filter.Color(StyleColor.Default);
		}

        // Clearing only drops the focused item by setting it to null.
        [UIAction(Behavior = UIActionBehavior.AsOkDialog | UIActionBehavior.ShowAsButton), UIIcon(typeof(AppIcons), nameof(Names.Clear))]
        public void Clear(ListVM vm)
        {
            vm.FocusedItem = null;
        }

		public IUICommandStatus CanClear(ListVM vm)
		{
			return CreateStatus(vm.CanClear);
		}
    }
}
