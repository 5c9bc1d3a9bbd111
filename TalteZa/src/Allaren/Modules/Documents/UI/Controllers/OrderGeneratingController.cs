/*
 * Saves a new order built from chosen positions of a source document. The Generate command runs
 * the static Generate off the UI thread, then asks the dialog to close. The static Generate
 * upserts the order through the shared unit of work and adds one order position for each chosen
 * item with a quantity above zero.
 */
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Modules.Documents.UI.ViewModels;
using Allaren.UI.Controllers;

namespace Allaren.Modules.Documents.UI.Controllers
{
    /// <summary>
    /// The controller of order generation (<see cref="OrderGeneratingVM"/>): Generate saves the new order of the document's client with
    /// a position for each chosen position of the document, in the quantity given.
    /// </summary>
    public class OrderGeneratingController : VendoBaseController
    {
        [UICommand(UICommandSection.Dialog, default(UIKey), 10, Color = "Green"), DisplayName("Generuj"), UIIcon(typeof(AppIcons), nameof(AppIcons.Ok))]
        public async Task<IUICommandResult> Generate(OrderGeneratingVM vm)
        {
            // Task.Run keeps the repository writes off the UI thread. If they throw, the await
            // rethrows, so RequestClose is never reached and the dialog stays open.
            await Task.Run(() => Generate(vm.Model, vm.Items.SelectedPositions));
            return UICommand.RequestClose(true);
        }

        /// <summary>
        /// The command is enabled only when some selected position has a quantity above zero. The
        /// null-conditional chain compared with == true turns a missing Items or SelectedPositions
        /// into false rather than an exception.
        /// </summary>
        public IUICommandStatus CanGenerate(OrderGeneratingVM vm) => CreateStatus(vm.Items?.SelectedPositions?.Any(x => x.Quantity > 0) == true);

        internal static void Generate(TalteZa.Entities.Order order, System.Collections.Generic.IEnumerable<DocumentGeneratingItemVM> items)
        {
            var unit = TalteZa.Data.UnitOfWork.Instance;
            order.SetUserChanged(true);
            // The order is upserted before the loop because every position reads order.Id.Value.
            unit.OrderRepository.Upsert(order);

            // Items with zero or negative quantity are skipped, the same rule CanGenerate checks.
            foreach (var item in items.Where(x => x.Quantity > 0))
            {
                var position = new TalteZa.Entities.OrderPosition
                {
                    OrderId = order.Id.Value,
                    ArticleId = item.Model.ArticleID,
                    ArticleCode = item.Model.ArticleCode,
                    Name = item.Model.Name,
                    Quantity = item.Quantity,
                };
                position.SetUserChanged(true);
                unit.OrderPositionRepository.Upsert(position);
            }
        }
    }
}
