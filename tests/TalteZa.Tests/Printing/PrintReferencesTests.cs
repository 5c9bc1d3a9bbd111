using System;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Printing
{
    // A mobile template's references (TalteZaReferenceResolver, as EscPos binds them) on the example profile's data: a document's
    // receiver and its positions' values, an order's responsible person.
    [Collection(nameof(XamFormsTestHost))]
    public class PrintReferencesTests : IDisposable
    {
        private readonly ExampleProfile m_profile = new ExampleProfile();

        public void Dispose() => m_profile.Dispose();

        private static string Print(string body, object model) => TalteZa.Printing.EscPos.Nodes.EscPos.GetBufferFromTemplate($"<document>{body}</document>", model);

        [Fact]
        public void DocumentsReceiver_IsItsReceiverClient_AndAnOrdersResponsibleIsAnEmployee()
        {
            var document = new Document { BuyerClientId = 1, ReceiverClientId = 2 };

            Assert.Contains("Odbiorca: Sklep Beta s.c.", Print("<text-line>Odbiorca: {ReceiverClient.Name}</text-line>", document));
            Assert.Contains("Odpowiedzialny: Anna Nowak", Print("<text-line>Odpowiedzialny: {Responsible.Name}</text-line>", new Order { ResponsibleId = 22 }));
        }

        // A gross-issued document's position in euro (rate 4): its net value comes from its gross value as computed anew
        // (2 x 12.30 = 24.60, not the 24.00 it was saved with), its gross price in the document's currency is its gross price's (49.20).
        [Fact]
        public void GrossIssuedDocumentsForeignPosition_PrintsItsNetValueAndGrossPriceInTheDocumentsCurrency()
        {
            var document = DocumentHelper.CreateDocument(EDocumentKind.Invoice, 1);
            document.IsGrossIssued = true;
            UnitOfWork.Instance.DocumentRepository.Upsert(document);
            var position = DocumentHelper.CreatePosition(document, 3);
            position.Quantity = 2;
            position.VatRatePercent = 23;
            position.GrossPrice = 12.30m;
            position.GrossValue = 24.00m;
            position.CurrencyExchange = 4m;
            UnitOfWork.Instance.DocumentPositionRepository.Upsert(position);

            var printed = Print("<collection DataSource=\"{Positions}\"><collection.item><text-line>" +
                "{Model.NetValue format=\"0.00\"} {Model.GrossPriceDocumentCurrency format=\"0.00\"}</text-line></collection.item></collection>", document);

            Assert.Contains("20.00 49.20", printed);
        }
    }
}
