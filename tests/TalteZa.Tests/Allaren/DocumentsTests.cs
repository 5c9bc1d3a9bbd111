using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Allaren.Framework;
using Allaren.Modules.Documents.UI.ViewModels;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Models.Documents;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Tests.XamForms;
using Allaren.API.DTO.Dokumenty;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    // Documents (Allaren half) on the example profile: a documents list of one kind, the document card built the way the entity UI
    // manager builds it, and its positions page over the document's positions; then the rule the page rests on (which rows a card shows, how it numbers them).
    [Collection(nameof(XamFormsTestHost))]
    public class DocumentsTests : IDisposable
    {
        private readonly AllarenExampleProfile m_profile = new AllarenExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void DocumentCard_OfTheExampleInvoice_ListsItsPositions()
        {
            var (number, positions) = XamFormsTestHost.Current.Run(async () =>
            {
                var document = UnitOfWork.Instance.DocumentRepository.Get(1);
                var card = await VendoAsyncClassFactory.CreateEntityVM<DocumentVM, TalteZa.Entities.Document>(document);
                var items = ((IEnumerable)card.Positions.Items).Cast<DocumentPositionListItemVM>();
                return (card.Model.FullNumber, items.Select(x => x.Name + ": " + x.NetValueCurrencyMobile).ToList());
            });

            Assert.Equal("FV/1/MOB/2024", number);
            Assert.Equal(new[] { "Sok jabłkowy 1 l: 240.00 PLN", "Woda mineralna 0,5 l: 60.00 PLN" }, positions);
        }

        [Fact]
        public void DocumentsList_OfAKind_ListsTheDocumentsOfThatKind()
        {
            string[] List(EDocumentKind kind) => XamFormsTestHost.Current.Run(async () =>
            {
                var list = await VendoAsyncClassFactory.Create<DocumentsVM>(x => x.SetInitializationParameters<object>(this, new[] { kind }));
                await list.OnViewCreating();
                return ((IEnumerable)list.Items).Cast<TalteZa.Modules.Documents.ViewModels.DocumentsItemVM>().Select(x => x.FullNumber).ToArray();
            });

            Assert.Equal(new[] { "FV/1/MOB/2024", "FV/2/MOB/2024" }, List(EDocumentKind.Invoice));
            Assert.Equal(new[] { "ZO/1/MOB/2024" }, List(EDocumentKind.Order));
        }

        [Fact]
        public void CardPositions_HideGroupNameAndCostRows_AndNumberSeriesUnderTheirPosition()
        {
            var rows = new List<DocumentPositionListItemModel>
            {
                new DocumentPositionListItemModel { Id = 1, Name = "Napoje", Type = DokumentPozycjaTyp.Grupa },
                new DocumentPositionListItemModel { Id = 2, Name = "Sok" },
                new DocumentPositionListItemModel { Id = 3, Name = "partia A", Type = DokumentPozycjaTyp.Serie },
                new DocumentPositionListItemModel { Id = 4, Name = "partia B", Type = DokumentPozycjaTyp.Serie },
                new DocumentPositionListItemModel { Id = 5, Name = "Opis", Type = DokumentPozycjaTyp.Nazwa },
                new DocumentPositionListItemModel { Id = 6, Name = "Transport", Type = DokumentPozycjaTyp.KosztyDodatkowe },
                new DocumentPositionListItemModel { Id = 7, Name = "Woda" },
            };

            var shown = DocumentHelper.ToVisibleOnCardDocumentPositions(rows);

            Assert.Equal(new[] { "1 Sok", "1.1 partia A", "1.2 partia B", "2 Woda" },
                shown.Select(x => x.Index + (x.Subindex != null ? "." + x.Subindex : "") + " " + x.Name));
        }
    }
}
