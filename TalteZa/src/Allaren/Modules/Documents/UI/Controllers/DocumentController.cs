/*
 * Adds menu commands to the document card, each beside a Can method that gives its status from the
 * card's model. Turning a draft into an invoice, receipt or order, and generating an invoice from
 * an order, all open the document generation dialog with the target kind. Only for a draft does
 * the card close afterwards, as generation removes the draft. A production order and the related
 * records list each open their own dialog and leave the card open.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Framework;
using Allaren.Modules.Documents.UI.ViewModels;
using Allaren.UI;
using Allaren.UI.Controllers;

namespace Allaren.Modules.Documents.UI.Controllers
{
    /// <summary>The controller of the document card (<see cref="DocumentVM"/>): Ok and Apply save the document; a draft is turned into an
    /// invoice, a receipt or an order, an order generates an invoice or a production order from its positions, and a saved document lists its related records.</summary>
    public class DocumentController : EntityEditableController<DocumentVM, TalteZa.Entities.Document>
    {
        [UICommand(UICommandSection.Menu, Order = 21), DisplayName("Utwórz fakturę"), UIIcon(typeof(AppIcons), nameof(AppIcons.Add))]
        public Task<IUICommandResult> CreateInvoiceFromDraft(DocumentVM vm) => GenerateDocument(vm, EDocumentKind.Invoice);

        /// <summary>
        /// An invoice needs a buyer; a receipt does not.
        /// </summary>
        public IUICommandStatus CanCreateInvoiceFromDraft(DocumentVM vm) => CreateStatus(IsDraft(vm) && vm.Model.BuyerClientId.HasValue);

        [UICommand(UICommandSection.Menu, Order = 22), DisplayName("Utwórz paragon"), UIIcon(typeof(AppIcons), nameof(AppIcons.Add))]
        public Task<IUICommandResult> CreateReceiptFromDraft(DocumentVM vm) => GenerateDocument(vm, EDocumentKind.Receipt);

        public IUICommandStatus CanCreateReceiptFromDraft(DocumentVM vm) => CreateStatus(IsDraft(vm));

        [UICommand(UICommandSection.Menu, Order = 23), DisplayName("Utwórz zamówienie"), UIIcon(typeof(AppIcons), nameof(AppIcons.Add))]
        public Task<IUICommandResult> CreateOrderFromDraft(DocumentVM vm) => GenerateDocument(vm, EDocumentKind.Order);

        public IUICommandStatus CanCreateOrderFromDraft(DocumentVM vm) => CreateStatus(IsDraft(vm) && vm.Model.BuyerClientId.HasValue);

        [UICommand(UICommandSection.Menu, Order = 24), DisplayName("Generuj fakturę"), UIIcon(typeof(AppIcons), nameof(AppIcons.Add))]
        public Task<IUICommandResult> GenerateInvoice(DocumentVM vm) => GenerateDocument(vm, EDocumentKind.Invoice);

        /// <summary>
        /// Uses the same dialog as the draft commands, but an order is kept after generation, so
        /// the card stays open.
        /// </summary>
        public IUICommandStatus CanGenerateInvoice(DocumentVM vm) => CreateStatus(IsOrder(vm) && vm.Model.BuyerClientId.HasValue);

        [UICommand(UICommandSection.Menu, Order = 25), DisplayName("Generuj zlecenie"), UIIcon(typeof(AppIcons), nameof(AppIcons.Add))]
        public async Task<IUICommandResult> GenerateOrder(DocumentVM vm)
        {
            // The production order dialog is initialized with the order's model before it is
            // shown.
            var generating = await VendoAsyncClassFactory.Create<OrderGeneratingVM>(x => x.SetInitializationParameters(vm.Model, EOrderType.Production));
            await AllarenUIManager.ShowDialogAsync(generating);
            // Null leaves the card open whatever the dialog returns.
            return null;
        }

        public IUICommandStatus CanGenerateOrder(DocumentVM vm) => CreateStatus(VendoAppContext.IsOnline && IsOrder(vm)); // orders are online only

        [UICommand(UICommandSection.Menu, Order = 26), DisplayName("Dokumenty skojarzone"), UIIcon(typeof(AppIcons), nameof(AppIcons.List))]
        public async Task<IUICommandResult> RelatedDocuments(DocumentVM vm)
        {
            // Id has a value here because CanRelatedDocuments allows this command only for a
            // created document.
            var related = await VendoAsyncClassFactory.Create<DocumentsRelatedObjectsVM>(x => x.SetInitializationParameters(vm.Model.Id.Value));
            await AllarenUIManager.ShowDialogAsync(related);
            return null;
        }

        /// <summary>
        /// Drafts get no related records list, and a document not yet created has no id to ask
        /// with.
        /// </summary>
        public IUICommandStatus CanRelatedDocuments(DocumentVM vm) => CreateStatus(vm.Model.IsCreated() && !IsDraft(vm));

        /// <summary>
        /// A document counts as a draft or an order only once created, so a new unsaved card
        /// enables none of these commands.
        /// </summary>
        private static bool IsDraft(DocumentVM vm) => vm.Model.IsCreated() && vm.Model.EKindId == EDocumentKind.Draft;

        private static bool IsOrder(DocumentVM vm) => vm.Model.IsCreated() && vm.Model.EKindId == EDocumentKind.Order;

        /// <summary>Opens the generation of a document of the kind from this one's positions; a draft's card closes once the draft is turned into it.</summary>
        private static async Task<IUICommandResult> GenerateDocument(DocumentVM vm, EDocumentKind kind)
        {
            var generating = await VendoAsyncClassFactory.Create<DocumentGeneratingVM>(x => x.SetInitializationParameters(vm.Model, kind));
            var generated = await AllarenUIManager.ShowDialogAsync(generating);
            // The card closes only when the dialog returned a result and the source is a draft,
            // since DocumentGeneratingController.Generate deletes the draft after copying its
            // positions.
            return generated != null && IsDraft(vm) ? UICommand.RequestClose(true) : null;
        }
    }
}
