using System;
using System.Linq;
using FenraNix.UI;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.Documents.Controllers;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Documents
{
    // Drafts (the documents page's Drafts tab when the server's settings enable drafts), on the example profile's data: the draft's card turns the draft into a receipt after the
    // user's Yes: the receipt is numbered offline, holds the draft's positions, waits for the next synchronization, and the draft is gone.
    [Collection(nameof(XamFormsTestHost))]
    public class DocumentDraftJobTests : IDisposable
    {
        private readonly ExampleProfile m_profile = new ExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void Draft_TurnedIntoAReceiptOnItsCard_IsANumberedReceiptWithItsPositions()
        {
            var draft = DocumentHelper.CreateDocument(EDocumentKind.Draft, 2, null, null, true);
            UnitOfWork.Instance.DocumentRepository.Upsert(draft);
            var position = DocumentHelper.CreatePosition(draft, 3);
            position.Quantity = 4;
            position.NetValue = 4 * position.NetPrice;
            UnitOfWork.Instance.DocumentPositionRepository.Upsert(position);

            var receipt = JobHost.Run(async () =>
            {
                CardManager.ShowDocumentDraftCard(draft.Id);
                var card = await JobHost.Shown<DocumentDraftVM>();
                XamFormsTestHost.AnswerAlerts(Xamarin.Forms.Application.Current.MainPage, true);
                _ = UIManager.ExecuteAsync(card, UICommand.Link(nameof(DocumentDraftController.CreateReceiptFromDraft)));
                await JobHost.Until(() => UnitOfWork.Instance.DocumentRepository.Get(draft.Id) == null);
                return card.Model;
            });

            Assert.Equal(EDocumentKind.Receipt, receipt.EKindId);
            Assert.EndsWith("/PA", UnitOfWork.Instance.DocumentRepository.Get(receipt.Id).FullNumber);
            Assert.NotNull(UnitOfWork.Instance.MobileRecordRepository.Get(receipt.Id.Value, (int)receipt.GetDataType())); // the next synchronization sends it
            Assert.Equal(new[] { $"Czekolada mleczna 100 g 4 {position.NetValue:0.00}" },
                UnitOfWork.Instance.DocumentPositionRepository.GetByDocument(receipt.Id.Value).Select(x => $"{x.Name} {x.Quantity:0.##} {x.NetValue:0.00}"));
        }

        // A draft whose buyer the card's lookup picked (the client's ID alone): its positions are numbered in turn, and the order
        // made from it names the buyer, as the documents list's Klient column reads it.
        [Fact]
        public void DraftsPositions_AreNumbered_AndTheOrderMadeFromItNamesTheBuyer()
        {
            var draft = DocumentHelper.CreateDocument(EDocumentKind.Draft);
            draft.BuyerClientId = 2;
            UnitOfWork.Instance.DocumentRepository.Upsert(draft);
            foreach (var article in new[] { 1, 3 })
                UnitOfWork.Instance.DocumentPositionRepository.Upsert(DocumentHelper.CreatePosition(draft, article));

            var (numbers, order) = JobHost.Run(async () =>
            {
                CardManager.ShowDocumentDraftCard(draft.Id);
                var card = await JobHost.Shown<DocumentDraftVM>(x => x.Model.Id == draft.Id);
                var numbers = ((System.Collections.IEnumerable)card.Positions.Items).Cast<DocumentPositionsItemVM>().Select(x => x.Lp).ToArray();
                XamFormsTestHost.AnswerAlerts(Xamarin.Forms.Application.Current.MainPage, true);
                _ = UIManager.ExecuteAsync(card, UICommand.Link(nameof(DocumentDraftController.CreateOrderFromDraft)));
                await JobHost.Closed(card);
                return (numbers, card.Model);
            });

            Assert.Equal(new[] { "1", "2" }, numbers);
            Assert.Equal("Sklep Beta s.c.", UnitOfWork.Instance.DocumentRepository.Get(order.Id).BuyerClientName);
        }

        // A draft whose receipt cannot be saved (the profile is online, its server out of reach): after the error the card holds
        // the draft again, so its Ok saves the draft (no second document, nothing for the next synchronization).
        [Fact]
        public void Draft_WhoseReceiptFailsToSave_StaysTheDraftItsOkSaves()
        {
            var draft = DocumentHelper.CreateDocument(EDocumentKind.Draft);
            UnitOfWork.Instance.DocumentRepository.Upsert(draft);

            var saved = JobHost.Run(async () =>
            {
                CardManager.ShowDocumentDraftCard(draft.Id);
                var card = await JobHost.Shown<DocumentDraftVM>(x => x.Model.Id == draft.Id);
                XamFormsTestHost.AnswerAlerts(Xamarin.Forms.Application.Current.MainPage, true);
                global::Allaren.Logic.ProfileManager.Instance.Profile.IsOnline = true; // the example profile has no server
                try
                {
                    _ = UIManager.ExecuteAsync(card, UICommand.Link(nameof(DocumentDraftController.CreateReceiptFromDraft)));
                    await JobHost.Error();
                }
                finally
                {
                    global::Allaren.Logic.ProfileManager.Instance.Profile.IsOnline = false;
                }
                await JobHost.Ok(card);
                return card.Model;
            });

            Assert.Equal((draft.Id, EDocumentKind.Draft), (saved.Id, saved.EKindId));
            Assert.Null(UnitOfWork.Instance.MobileRecordRepository.Get(draft.Id.Value, (int)draft.GetDataType()));
        }
    }
}
