using System;
using System.Linq;
using FenraNix.UI;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.Documents.Controllers;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.Modules.ObjectStatuses.ViewModels;
using TalteZa.Modules.Statuses.ViewModels;
using TalteZa.Tests.Allaren;
using TalteZa.Tests.Api;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xamarin.Forms;
using Xunit;

namespace TalteZa.Tests.Statuses
{
    // A document's status (online profile): SetStatus on the order's card lists the statuses of its kind, and a tap on one
    // (the list's choosing Enter) closes the list and opens the new status's details with the status chosen; its Save closes them
    // as Ok, the status is set on the server (the document's current one in its history) and the card shows it.
    [Collection(nameof(XamFormsTestHost))]
    public class DocumentStatusTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        public DocumentStatusTests(ApiServerFixture api) : base(api)
        {
        }

        // the list's rows: its items are its groups (GroupMember), each holding its rows
        private static StatusListItemVM[] Rows(ListView list) => list.ItemsSource?.Cast<object>().OfType<System.Collections.IEnumerable>().SelectMany(x => x.OfType<StatusListItemVM>()).ToArray() ?? new StatusListItemVM[0];

        [Fact]
        public void SetStatus_ListsTheKindsStatuses_AndTheChosenStatusSavedIsTheDocumentsCurrent()
        {
            var (statuses, chosen) = JobHost.Run(async () =>
            {
                CardManager.ShowCard<Document>(2);
                var card = await JobHost.Shown<DocumentVM>();
                new DocumentController().SetStatus(card);
                var select = await JobHost.Shown<StatusesVM>();
                var list = await XamFormsTestHost.WaitFor(() => Application.Current.MainPage?.Navigation.ModalStack.Concat(new[] { Application.Current.MainPage })
                    .SelectMany(x => XamFormsTestHost.Descendants(x)).OfType<ListView>().FirstOrDefault(x => Rows(x).Any()));
                var names = Rows(list).Select(x => x.Name).ToArray();
                var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems.GetGroup(0);
                var touch = list.GetType().GetInterfaces().First(i => i.Name == "IControlWithTouchGestures");
                list.NotifyRowTapped(0, 2, cells[2]);
                touch.GetMethod("OnTap").Invoke(list, new object[] { ((ViewCell)cells[2]).View });
                var details = await JobHost.Shown<ObjectStatusVM>();
                var chosenId = details.StatusId;
                details.Description = "Zamówienie wydane";
                await UIManager.ExecuteAsync(details, UICommand.Link(nameof(ObjectStatusVM.Save)));
                await JobHost.Until(() => card.Model.StatusId == 3);
                await JobHost.Close(card);
                return (names, chosenId);
            });

            Assert.Equal(new[] { "Nowy", "W realizacji", "Zakończony" }, statuses);
            Assert.Equal(3, chosen);
            var current = UnitOfWork.Instance.ObjectStatusRepository.GetList(global::Allaren.API.DTO.TypDanychRekordu.Dokument, 2).Single(x => x.IsCurrent);
            Assert.Equal((3, "Zamówienie wydane"), (current.StatusId, current.Description));
        }

        // An invoice closed online (what the card's CloseDocument asks of the server) reads back closed.
        [Fact]
        public void Invoice_ClosedOnline_ReadsBackClosed()
        {
            var document = DocumentHelper.CreateDocument(EDocumentKind.Invoice, 1);
            UnitOfWork.Instance.DocumentRepository.Upsert(document);

            UnitOfWork.Instance.DocumentRepository.Close(document.Id.Value, null);

            Assert.True(UnitOfWork.Instance.DocumentRepository.Get(document.Id).IsClosed);
        }
    }
}
