using System;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Documents
{
    // A new invoice's position is priced by the price list (001) from the example data the profile holds (tb_article_price,
    // tb_individual_price, the campaign's members): the buyer's price group, his clients group's discount, his own reduction,
    // a promotional fixed price for everyone, and the campaign's discount for its members only.
    [Collection(nameof(XamFormsTestHost))]
    public class DocumentPricingTests : IDisposable
    {
        private readonly ExampleProfile m_profile = new ExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Theory]
        [InlineData(1, 2, 4.00, 5, 3.80)]    // ALFA: wholesale price group (4.00), his clients group's 5% on the drinks group (juices under drinks)
        [InlineData(1, 4, 60.00, 8.33, 55.00)] // ALFA: his own reduction of 5.00 on coffee in the wholesale group
        [InlineData(2, 3, 3.99, 0, 3.99)]    // BETA: the fixed promotional price of chocolate, for every client
        [InlineData(2, 1, 1.50, 10, 1.35)]   // BETA, a campaign member: retail price less the campaign's 10%
        [InlineData(3, 1, 1.50, 0, 1.50)]    // KOWALSKA, no member: the campaign's discount is not hers
        public void NewPosition_IsPricedByTheRulesThatApplyToTheBuyer(int clientId, int articleId, decimal basePrice, decimal discount, decimal netPrice)
        {
            var document = DocumentHelper.CreateDocument(EDocumentKind.Invoice, clientId, null, null, true);
            UnitOfWork.Instance.DocumentRepository.Upsert(document);

            var position = DocumentHelper.CreatePosition(document, articleId);

            Assert.Equal((basePrice, discount, netPrice), (position.NetBasePrice, position.DiscountPercent, position.NetPrice));
        }

        // A sale takes the article's sales VAT rate (juice: 5%), not its purchase rate (set to 23% here).
        [Fact]
        public void NewPosition_TakesTheArticlesSalesVatRate()
        {
            DbManager.ExecuteNonQuery("UPDATE tb_article SET buy_vat_rate_percent = {0} WHERE id = {1}", 23, 2);
            var document = DocumentHelper.CreateDocument(EDocumentKind.Invoice, 1, null, null, true);
            UnitOfWork.Instance.DocumentRepository.Upsert(document);

            var position = DocumentHelper.CreatePosition(document, 2);

            Assert.Equal(5m, position.VatRatePercent);
        }
    }
}
