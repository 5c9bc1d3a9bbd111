/*
 * Supplies the toolbar commands for the technology list. Add wraps a new, empty technology in an
 * entity view model and shows it as a dialog. Delete loads the full entity behind each selected
 * row and deletes it through the technology repository. Both end by refreshing the injected list
 * view model so the grid shows the change.
 */
using FenraNix.UI;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Modules.Production.Technologies.Data.Entities;
using Allaren.Modules.Production.Technologies.Data.Models;
using Allaren.Modules.Production.Technologies.Data.Repositories;
using Allaren.UI;
using Allaren.UI.Attributes;
using Allaren.UI.Controllers;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
    public class TechnologiesController : ListController
    {
		#region Properties

	    [UIInject]
        public TechnologiesVM VM { get; set; }

		#endregion

		#region Commands

		[DisplayName("Dodaj")]
		[UIIcon(AwesomeIcons.Plus)]
		[UICommand(UICommandSection.DefaultListActions, Color = "Green", Order = 2, Shortcut = UIKey.Insert)]
		public async Task Add()
		{
			var model = new Technology();
			var tecVM = await VendoAsyncClassFactory.CreateEntityVM<TechnologyVM, Technology>(model);

			await VendoUIManager.ShowDialogAsync(tecVM);

			// The refresh runs once the dialog closes, whatever the dialog's outcome, because no
			// result is checked.
			VM.TryRefresh(true);
		}

		[DisplayName("Usuń")]
		[UIIcon(AwesomeIcons.Trash)]
		[UICommand(UICommandSection.DefaultListActions, Color = "Red", Order = 2, Shortcut = UIKey.Delete)]
		public async Task Delete()
		{
			// Rows are deleted one at a time, and each delete is awaited. If a delete throws, the
			// remaining rows stay and the refresh below is skipped.
			foreach (TechnologyListItemVM item in VM.SelectedRows)
			{
				var techOp = await ( item.Model.GetModel());
				await VendoUnitOfWork.Instance.GetRepository<ITechnologyRepository>().Delete(techOp);
			}
			VM.TryRefresh(true);
		}

		#endregion
	}
}
