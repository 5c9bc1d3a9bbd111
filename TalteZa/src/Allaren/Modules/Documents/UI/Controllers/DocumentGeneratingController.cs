/*
 * Saves a new document built from the chosen positions of a source document, then closes the
 * dialog. Positions with a positive quantity are copied into the new document with their values
 * recomputed. A draft source is read from the offline store and deleted there once copied.
 */
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.UI.Controllers;

namespace Allaren.Modules.Documents.UI.Controllers
{
    /// <summary>
    /// The controller of document generation (<see cref="DocumentGeneratingVM"/>): Generate saves the new document with the chosen
    /// positions of the source in the quantities given; a draft is replaced by the document made from it (as the draft's card does).
    /// </summary>
    public class DocumentGeneratingController : VendoBaseController
    {
        [UICommand(UICommandSection.Dialog, default(UIKey), 10, Color = "Green"), DisplayName("Generuj"), UIIcon(typeof(AppIcons), nameof(AppIcons.Ok))]
        public async Task<IUICommandResult> Generate(DocumentGeneratingVM vm)
        {
            await Task.Run(() => Generate(vm.Source, vm.Model, vm.Items.SelectedPositions));
            return UICommand.RequestClose(true);
        }

        /// <summary>
        /// Enabled only if at least one selected position has a quantity above zero; the others are
        /// skipped when saving.
        /// </summary>
        public IUICommandStatus CanGenerate(DocumentGeneratingVM vm) => CreateStatus(vm.Items?.SelectedPositions?.Any(x => x.Quantity > 0) == true);

        internal static void Generate(TalteZa.Entities.Document source, TalteZa.Entities.Document document, System.Collections.Generic.IEnumerable<DocumentGeneratingItemVM> items)
        {
            var unit = TalteZa.Data.UnitOfWork.Instance;
            // Draft positions are read from the offline unit, and the draft is deleted there.
            var sourceUnit = source.EKindId == EDocumentKind.Draft ? TalteZa.Data.UnitOfWork.s_offline : unit;
            document.SetUserChanged(true);
            // Saved first so that document.Id has a value for the copied positions.
            unit.DocumentRepository.Upsert(document);

            foreach (var item in items.Where(x => x.Quantity > 0))
            {
                var position = (TalteZa.Entities.DocumentPosition)sourceUnit.DocumentPositionRepository.Get(item.Id).Clone();
                position.Id = null;
                position.DocumentId = document.Id.Value;
                // Positions copied from an order keep a link to their source, which the offline
                // related records list follows; a draft's link is dropped because the draft is
                // deleted.
                position.SourceId = source.EKindId == EDocumentKind.Draft ? null : item.Id;
                position.IsDraftPosition = false;
                position.Quantity = item.Quantity;
                // Values follow the new quantity: a net price of 12.50 and a quantity of 4 give
                // 50.00.
                position.NetValue = position.NetPrice * item.Quantity;
                position.GrossValue = position.GrossPrice * item.Quantity;
                position.SetUserChanged(true);
                unit.DocumentPositionRepository.Upsert(position);
            }

            if (source.EKindId == EDocumentKind.Draft)
                sourceUnit.DocumentRepository.Delete(source);
        }
    }
}
