/*
 * Commands for the list of technology operations, all working through the injected list VM. The
 * two add commands build a new operation of a fixed type, tie it to the technology in the list's
 * context, await an edit dialog and then refresh. Delete asks for confirmation, removes each
 * selected row through the operation repository and refreshes. The Can methods gate the commands:
 * the add commands need the app to be online, and the ordering commands need the list to hold more
 * than one item.
 */
#region using

using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Vendo.API.DTO.Produkcja;
using Allaren.Data;
using Allaren.Data.Entities.Core;
using Allaren.Framework;
using Allaren.Modules.Production.Technologies.Data.Repositories;
using TalteZa.Modules.Articles.ViewModels;
using Allaren.UI;
using Allaren.UI.Controllers;
using TalteZa.UI.Controllers;

#endregion
#nullable disable

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
    public class TechnologyOperationsController : ListEntityController<TechnologyOperation>
    {
        /// <summary>
        /// Marked for injection; every command below reads context, selection, focus or refresh
        /// from it, so it must be set before any command runs.
        /// </summary>
        [UIInject]
        public TechnologyOperationsListVM VM { get; set; }


        [DisplayName("Dodaj operację")]
        [UICommand(UICommandSection.ListPage, Color = "Green", Shortcut = UIKey.Insert, Order = 2)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Add))]
        public async Task Add()
        {
            var model = new TechnologyOperation
            {
                TypOperacji = KKWNodType.Normal
            };
            // Under a technology context the new operation gets that technology's id, or 0 if the
            // technology has none yet; with no such context TechnologiaID keeps its default.
            if (VM.Context is TechnologyVM technologyVM)
                model.TechnologiaID = technologyVM.Model.Id ?? 0;


            // The dialog is awaited and its result ignored, so the refresh below runs after the
            // dialog closes whatever the user did in it.
            await VendoUIManager.ShowDialogAsync<TechnologyOperationVM>(await VendoAsyncClassFactory.CreateEntityVM<TechnologyOperationVM, TechnologyOperation>(model, null));

            VM.TryRefresh();
        }

        public IUICommandStatus CanAdd(ArticlesVM vm)
        {
            return CreateStatus(VendoAppContext.IsOnline);
        }


        [DisplayName("Dodaj kooperację")]
        [UICommand(UICommandSection.ListPage, Color = "Green", Shortcut = UIKey.Control | UIKey.Insert, Order = 2)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Add))]
        public async Task AddCooperation()
        {
            // Same flow as Add, but the type is Kooperacja, so the dialog edits a cooperation
            // instead of a normal operation.
            var model = new TechnologyOperation
            {
                TypOperacji = KKWNodType.Kooperacja
            };
            if (VM.Context is TechnologyVM technologyVM)
                model.TechnologiaID = technologyVM.Model.Id ?? 0;

            await VendoUIManager.ShowDialogAsync<TechnologyOperationVM>(await VendoAsyncClassFactory.CreateEntityVM<TechnologyOperationVM, TechnologyOperation>(model, null));

            VM.TryRefresh();
        }

        public IUICommandStatus CanAddCooperation(ArticlesVM vm)
        {
            return CreateStatus(VendoAppContext.IsOnline);
        }

        [DisplayName("Usuń operację")]
        [UICommand(UICommandSection.ListPage, Color = "Red", Shortcut = UIKey.Delete, Order = 2)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Delete))]
        public async Task Delete()
        {
            // Declining returns before anything is deleted or refreshed.
            if (!await VendoUIManager.ShowConfirmation("Usunąć operację technologiczną ?"))
                return;

            // Rows are deleted one awaited call at a time; if one call throws, the rows before it
            // are already gone and the refresh below is skipped.
            foreach (TechnologyOperationListItemVM item in VM.SelectedRows)
            {
                var id = item.Id;
                await VendoUnitOfWork.Instance.GetRepository<ITechnologyOperationRepository>().Delete(id);
            }

            VM.TryRefresh();
        }

        [DisplayName("Kolejność")]
        [UICommand(UICommandSection.ListPage, Color = "Green", Shortcut = UIKey.Control | UIKey.Down, Order = 3)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.ArrowDownward))]
        public async Task MoveDown()
        {
            VendoUIManager.ShowMessage(this, UIMessageType.Information, "Down");
        }

        public IUICommandStatus CanMoveDown(TechnologyOperationsListVM vm)
        {
            // Items is cast to the non-generic IList only to read its count; with zero or one row
            // the command is disabled.
            return CreateStatus(((System.Collections.IList)vm.Items).Count > 1);
        }

        [DisplayName("Kolejność")]
        [UICommand(UICommandSection.ListPage, Color = "Green", Shortcut = UIKey.Control | UIKey.Up, Order = 3)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.ArrowUpward))]
        public async Task MoveUp()
        {
            TechnologyOperationListItemVM item = (TechnologyOperationListItemVM)VM.FocusedItem;
            TechnologyOperationListItemVM upper = ((IList<TechnologyOperationListItemVM>)VM.Items).FirstOrDefault(x => x.Lp < item.Lp);
            VendoUIManager.ShowMessage(this, UIMessageType.Information, "Up");
        }

        public IUICommandStatus CanMoveUp(TechnologyOperationsListVM vm)
        {
            return CreateStatus(((System.Collections.IList)vm.Items).Count > 1);
        }
    }
}
