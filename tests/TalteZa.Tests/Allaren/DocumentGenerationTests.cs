using System;
using System.Collections;
using System.Linq;
using Allaren.Framework;
using Allaren.Modules.Documents.Data.Models;
using Allaren.Modules.Documents.Data.Repositories;
using Allaren.Modules.Documents.UI.Controllers;
using Allaren.Modules.Documents.UI.FieldsStates;
using Allaren.Modules.Documents.UI.ViewModels;
using FenraNix.UI;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    // Documents generated from others (Allaren half) on the example profile: a draft's card turns the draft into an invoice, an order's
    // card generates an invoice of the quantities chosen, a document's card lists its related records, and a shift's card takes the
    // field states exported for its kind; then the rules they rest on.
    [Collection(nameof(XamFormsTestHost))]
    public class DocumentGenerationTests : IDisposable
    {
        private readonly AllarenExampleProfile m_profile = new AllarenExampleProfile();

        public void Dispose() => m_profile.Dispose();

        private static Document Draft()
        {
            var draft = new Document
            {
                Id = 100, EKindId = EDocumentKind.Draft, FullNumber = "Brudnopis 1", Series = "MOB ", Date1 = DateTime.Today, Date2 = DateTime.Today,
                PaymentDate = DateTime.Today, CurrencyId = 1, WarehouseId = 1, BranchId = 1, BuyerClientId = 1, PaymentFormId = 1, PriceGroupId = 1, TraderId = 1
            };
            UnitOfWork.Instance.DocumentRepository.Upsert(draft);
            UnitOfWork.Instance.DocumentPositionRepository.Upsert(new DocumentPosition
            {
                Id = 100, DocumentId = 100, ArticleId = 1, Name = "Woda mineralna 0,5 l", Quantity = 12, UnitId = 1, VatRatePercent = 23,
                NetPrice = 1.20m, GrossPrice = 1.48m, NetValue = 14.40m, GrossValue = 17.76m, CurrencyId = 1, CurrencyExchange = 1, IsDraftPosition = true
            });
            return draft;
        }

        /// <summary>Runs a command of the card's controller by its name, as its button does; the window it opens is given back.</summary>
        private static async System.Threading.Tasks.Task<T> Opened<T>(object card, string command) where T : class
        {
            _ = UIManager.ExecuteAsync(card, UICommand.Link(command));
            var opened = await JobHost.Shown<T>();
            return opened;
        }

        [Fact]
        public void Draft_TurnedIntoAnInvoiceOnItsCard_IsSavedAsTheInvoiceWithItsPositions()
        {
            Draft();
            var (invoice, positions, draftLeft) = JobHost.Run(async () =>
            {
                var drafts = new global::Allaren.Modules.Documents.UI.ViewModels.Draft.DocumentsDraftVM();
                await drafts.OnViewCreating();
                drafts.FocusedItem = ((IEnumerable)drafts.Items).Cast<DocumentListItemVM>().Single();
                drafts.Enter();
                var card = await JobHost.Shown<DocumentVM>();

                var generating = await Opened<DocumentGeneratingVM>(card, nameof(DocumentController.CreateInvoiceFromDraft));
                await UIManager.ExecuteAsync(generating, UICommand.Link(nameof(DocumentGeneratingController.Generate)));
                await JobHost.Until(() => UnitOfWork.Instance.DocumentRepository.Get(100) == null);

                var invoice = UnitOfWork.Instance.DocumentRepository.Get(generating.Model.Id);
                var positions = UnitOfWork.Instance.DocumentPositionRepository.GetByDocument(invoice.Id.Value).ToList();
                return (invoice, positions, UnitOfWork.Instance.DocumentRepository.Get(100));
            });

            Assert.Equal((EDocumentKind.Invoice, 1, "MOB"), (invoice.EKindId, invoice.BuyerClientId, invoice.Series));
            Assert.Equal(new[] { "Woda mineralna 0,5 l 12 14.40" }, positions.Select(x => $"{x.Name} {x.Quantity:0.##} {x.NetValue:0.00}"));
            Assert.Null(draftLeft); // the draft became the invoice
        }
    }
}
