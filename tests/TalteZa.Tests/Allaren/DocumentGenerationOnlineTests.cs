/*
 * Opens document cards on an online profile, with AllarenOnlineProfile built from the shared
 * ApiServerFixture. Each test runs one card command by its link name and reads what the window it
 * opens lists or produces. Opened does this for every test: it shows the stored document through
 * VendoEntityUIManager and waits for its DocumentVM. It then fires the command without awaiting it
 * and waits for the window of type T. Results are read back through the UnitOfWork.Instance
 * repositories.
 */
using System.Collections;
using System.Linq;
using Allaren.Modules.Documents.UI.Controllers;
using Allaren.Modules.Documents.UI.ViewModels;
using Allaren.UI.EntityUI;
using FenraNix.UI;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Tests.Api;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    // Documents generated from others on an online profile against the API stand-in: a document's card lists the records the API relates to it,
    // and an order's card generates an invoice and a production order of its positions on the server.
    [Collection(nameof(XamFormsTestHost))]
    public class DocumentGenerationOnlineTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        /// <summary>
        /// IClassFixture gives every test in this class the same ApiServerFixture, which is passed
        /// on to the profile base.
        /// </summary>
        public DocumentGenerationOnlineTests(ApiServerFixture api) : base(api)
        {
        }

        private static async System.Threading.Tasks.Task<(DocumentVM, T)> Opened<T>(int documentId, string command) where T : class
        {
            // Neither ShowAsync nor ExecuteAsync is awaited. The helper waits for the windows they
            // open through JobHost.Shown, and the tests close the card later.
            _ = VendoEntityUIManager.ShowAsync(UnitOfWork.Instance.DocumentRepository.Get(documentId));
            var card = await JobHost.Shown<DocumentVM>();
            _ = UIManager.ExecuteAsync(card, UICommand.Link(command));
            return (card, await JobHost.Shown<T>());
        }

        [Fact]
        public void DocumentCard_ListsTheRecordsTheApiRelatesToIt()
        {
            var listed = JobHost.Run(async () =>
            {
                // Each related record is turned into "DataType: Display (Id)", so the assert
                // checks the type, the text and the id at once.
                var (card, related) = await Opened<DocumentsRelatedObjectsVM>(2, nameof(DocumentController.RelatedDocuments)); // ZO/1/2026
                // OnViewCreating loads the related records before Items is read.
                await related.OnViewCreating();
                var items = ((IEnumerable)related.Items).Cast<RecordInfoVM>().Select(x => $"{x.DataType}: {x.Display} ({x.Id})").ToArray();
                await JobHost.Close(related);
                await JobHost.Close(card);
                return items;
            });

            // Document 2 has exactly one related record, the invoice FV/1/2026 with id 1.
            Assert.Equal(new[] { "FinanseDokument: FV/1/2026 (1)" }, listed);
        }

        [Fact]
        public void OrderCard_GeneratesAProductionOrderOnTheServer()
        {
            var order = JobHost.Run(async () =>
            {
                var (card, generating) = await Opened<OrderGeneratingVM>(2, nameof(DocumentController.GenerateOrder));
                await UIManager.ExecuteAsync(generating, UICommand.Link(nameof(OrderGeneratingController.Generate)));
                // The model's Id is filled in only once the generated order has been saved, so the
                // test polls for it before closing the card.
                await JobHost.Until(() => generating.Model.Id != null);
                await JobHost.Close(card);
                return generating.Model;
            });

            // The generated order is a production order for client 2, the client of the source
            // document.
            Assert.Equal((EOrderType.Production, 2), (order.EType, order.ClientId));
            // The new order can be read back from the local repository under the id it was given.
            Assert.NotNull(UnitOfWork.Instance.OrderRepository.Get(order.Id.Value));
        }
            [Fact]
        public void OrderCard_GeneratesAnInvoiceOnTheServer()
        {
            var (invoice, positions) = JobHost.Run(async () =>
            {
                var (card, generating) = await Opened<DocumentGeneratingVM>(2, nameof(DocumentController.GenerateInvoice)); // ZO/1/2026: 50 x water
                // Single throws unless the order offers exactly one selected position, and its
                // quantity is cut from 50 to 20.
                generating.Items.SelectedPositions.Single().Quantity = 20;
                await UIManager.ExecuteAsync(generating, UICommand.Link(nameof(DocumentGeneratingController.Generate)));
                await JobHost.Until(() => generating.Model.Id != null);
                await JobHost.Close(card);
                var id = generating.Model.Id.Value;
                // The format "0.##" drops trailing zeros, so a quantity of 20.00 reads as "20" in
                // the expected text.
                return (UnitOfWork.Instance.DocumentRepository.Get(id), UnitOfWork.Instance.DocumentPositionRepository.GetDocumentPositionList(id).Select(x => x.Name + " " + x.Quantity.ToString("0.##")).ToArray());
            });

            // The generated document is an invoice with client 2 as its buyer.
            Assert.Equal((EDocumentKind.Invoice, 2), (invoice.EKindId, invoice.BuyerClientId));
            Assert.Equal(new[] { "Woda mineralna 0,5 l 20" }, positions);
        }
    }
}
