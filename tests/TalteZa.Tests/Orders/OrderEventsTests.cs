/*
 * Opens order 2's card through CardManager inside JobHost.Run, refreshes one of its tabs, waits
 * until the tab holds rows, copies them out and closes the card before returning them for the
 * assertion. The events test relies on the events the server already holds. The documents test
 * first upserts two invoices locally, one given order 2 and one given none, and expects only the
 * first on the tab.
 */
using System.Collections;
using System.Linq;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.CRM.Events.ViewModels;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.Modules.Orders.ViewModels;
using TalteZa.Tests.Allaren;
using TalteZa.Tests.Api;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Orders
{
    // An order's card (online profile): its Events tab lists the events of that order alone (the server's events of other
    // orders and of none stay out); its Documents tab the documents sent with it alone.
    [Collection(nameof(XamFormsTestHost))]
    public class OrderEventsTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        public OrderEventsTests(ApiServerFixture api) : base(api)
        {
        }

        [Fact]
        public void OrdersEventsTab_ListsTheOrdersOwnEvents()
        {
            var topics = JobHost.Run(async () =>
            {
                CardManager.ShowCard<Order>(2);
                var card = await JobHost.Shown<OrderVM>();
                // The tab is cast to EventsVM to reach Refresh, Count and Items; an explicit cast
                // like this throws InvalidCastException if the card holds another type.
                var events = (EventsVM)card.Events;
                events.Refresh();
                await JobHost.Until(() => events.Count > 0);
                var result = ((IEnumerable)events.Items).Cast<EventsItemVM>().Select(x => x.Model.Subject).ToArray();
                // The card is closed inside the job, after its rows are copied into an array, so
                // the assertion does not depend on the card staying open.
                await JobHost.Close(card);
                return result;
            });

            Assert.Equal(new[] { "Spotkanie handlowe" }, topics);
        }

        [Fact]
        public void OrdersDocumentsTab_ListsTheDocumentsSentWithTheOrder()
        {
            // The only difference from the invoice below is the trailing 2, the card's order ID;
            // own.Id.Value, read after the upsert, is the single ID the tab is expected to list.
            var own = DocumentHelper.CreateDocument(EDocumentKind.Invoice, 1, null, 2);
            UnitOfWork.Instance.DocumentRepository.Upsert(own);
            UnitOfWork.Instance.DocumentRepository.Upsert(DocumentHelper.CreateDocument(EDocumentKind.Invoice, 1)); // of no order
            var listed = JobHost.Run(async () =>
            {
                CardManager.ShowCard<Order>(2);
                var card = await JobHost.Shown<OrderVM>();
                var documents = (DocumentsVM)card.Documents;
                documents.Refresh();
                await JobHost.Until(() => documents.Count > 0);
                var result = ((IEnumerable)documents.Items).Cast<DocumentsItemVM>().Select(x => x.Id).ToArray();
                await JobHost.Close(card);
                return result;
            });

            Assert.Equal(new[] { own.Id.Value }, listed);
        }
    }
}
