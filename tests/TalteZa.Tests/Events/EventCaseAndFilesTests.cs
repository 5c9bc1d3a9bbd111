using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.ComponentModel;
using Allaren.API.DTO;
using Allaren.Framework;
using SignaturePad.Forms;
using TalteZa.Data;
using TalteZa.Device;
using TalteZa.Entities;
using TalteZa.Modules;
using TalteZa.Modules.CRM.Events.Controllers;
using TalteZa.Modules.CRM.Events.Data;
using TalteZa.Modules.CRM.Events.ViewModels;
using TalteZa.Modules.CRM.Questionnaires.ViewModels;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Media.Logic;
using TalteZa.Tests.Allaren;
using TalteZa.Tests.Api;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;
using Vendo.API.DTO.CRM;
using Xamarin.Forms;
using Xunit;

namespace TalteZa.Tests.Events
{
    // The event card's jobs on an online profile: a case's event passed on, a questionnaire filled on an event.
    [Collection(nameof(XamFormsTestHost))]
    public class EventCaseOnlineTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        private readonly ApiServerFixture m_api;

        public EventCaseOnlineTests(ApiServerFixture api) : base(api)
        {
            m_api = api;
        }

        // A case added by its procedure (Reklamacja: its first step is the user's); PassOnCase on that step's event opens the
        // next step's event, owned by the employee the procedure names for it (Anna Nowak), and the passed one is done.
        [Fact]
        public void PassOnCase_OpensTheNextStepsEvent_OwnedByItsEmployee()
        {
            var (owner, topic, passedState) = JobHost.Run(async () =>
            {
                new EventsController().AddWithProcedure(null);
                var procedures = await JobHost.Shown<CaseProceduresVM>();
                procedures.FocusedItem = ((IEnumerable)procedures.Items).Cast<CaseProcedureItemVM>().Single(x => x.Name == "Reklamacja");
                procedures.Enter();
                var caseCard = await JobHost.Shown<EventVM>();
                var step = UnitOfWork.Instance.EventRepository.GetEventInCaseList(caseCard.Model.Id.Value).Single();
                await JobHost.Close(caseCard);

                CardManager.ShowCard<Event>(step.Id);
                var card = await JobHost.Shown<EventVM>();
                await UIManager.ExecuteAsync(card, UICommand.Link(nameof(EventController.PassOnCase)));
                var next = await XamFormsTestHost.WaitFor(() => UIAppContext.Current.WindowManager.Windows.Where(x => !x.IsClosed)
                    .Select(x => (x.ViewContext?.Model as UIModelContext)?.Model ?? x.ViewContext?.Model).OfType<EventVM>().FirstOrDefault(x => x != card && x != caseCard));
                await JobHost.Close(next);
                return (next.Model.OwnerEmployeeId, next.Model.Topic, UnitOfWork.Instance.EventRepository.Get(step.Id).ERealizationState);
            });

            Assert.Equal(2, owner);
            Assert.Equal("Oględziny towaru u klienta", topic);
            Assert.Equal(ZdarzenieStanRealizacji.Zrealizowane, passedState);
        }

        // The employees tab (the event's owner may add): Add opens the employee's dialog; an employee picked from the
        // dictionary and its Ok add the employee to the event on the server, once.
        [Fact]
        public void Employee_AddedOnTheEmployeesTab_IsListedOnce()
        {
            var names = JobHost.Run(async () =>
            {
                CardManager.ShowCard<Event>(1);
                var card = await JobHost.Shown<EventVM>();
                card.GroupTabsActiveTab = nameof(EventVM.GroupEmployees);
                await UIManager.ExecuteAsync(card, UICommand.Link(nameof(EventController.Add)));
                var employee = await JobHost.Shown<EventEmployeeVM>();
                employee.Employee = 2;
                employee.Instruction = "Sprawdzić dostawę";
                await UIManager.ExecuteAsync(employee, UICommand.Link(nameof(EventEmployeeVM.Ok)));
                await JobHost.Until(() => card.Employees.Count > 0);
                await JobHost.Close(card);
                return UnitOfWork.Instance.EventEmployeeRepository.List(1).Select(x => x.Model.EmployeeId).ToArray();
            });

            Assert.Equal(new int?[] { 2 }, names);
        }

        // Offline on the synchronized profile: a file attached to an event goes up with the next synchronization as a file
        // (MediaZalaczniki/DodajPlik), its name and content kept.
        [Fact]
        public void Attachment_AddedOffline_IsUploadedAsAFileBySynchronize()
        {
            VendoDependencyManager.Register<IPhotoService>(new EventFilesExampleTests.PickedFile());
            try
            {
                JobHost.Run(async () =>
                {
                    TalteZa.AppContext.SetOfflineMode();
                    await Synchronize(true);
                    CardManager.ShowCard<Event>(1);
                    var card = await JobHost.Shown<EventVM>();
                    MediaManager.AddAttachmentToEntity(card, MediaOperationTypes.SelectFile, card.AttachmentsAndObjectFiles);
                    await JobHost.Until(() => card.AttachmentsAndObjectFiles.Count > 0);
                    await JobHost.Close(card);
                    await Synchronize(false);
                    return 0;
                });
            }
            finally
            {
                VendoDependencyManager.Register<IPhotoService>(null);
            }

            var uploaded = m_api.Api.VendoUserContext.MediaZalaczniki.Lista(TalteZa.Data.Integration.VendoQueryHelper.GetAttachmentQuery(TypDanychRekordu.Zdarzenie, 1)).Single(x => x.Nazwa?.EndsWith("notatka.txt") == true);
            Assert.Equal("Notatka z wizyty", Encoding.UTF8.GetString(Convert.FromBase64String(uploaded.Zawartosc)));
        }

        private static async Task Synchronize(bool complete)
        {
            await TalteZa.Data.Integration.VendoSynchronizer.CreateSynchronizePlan(complete).ExecuteAsync();
            await JobHost.Until(() => !TalteZa.Data.Integration.VendoSynchronizer.SynchronizationInProgress);
        }

        // The event's questionnaires: Add makes one of the only valid template, its questions are answered on its card and
        // Ok saves the answers on the server.
        [Fact]
        public void Questionnaire_AddedOnAnEvent_KeepsItsAnswers()
        {
            var (name, answers) = JobHost.Run(async () =>
            {
                CardManager.ShowCard<Event>(1);
                var card = await JobHost.Shown<EventVM>();
                await UIManager.ExecuteAsync(card, UICommand.Link(nameof(EventController.OpenOrCreateEventQuestionnaire)));
                var list = await JobHost.Shown<QuestionnairesVM>();
                await UIManager.ExecuteAsync(list, UICommand.Link(nameof(QuestionnairesController.Add)));
                var questionnaire = await JobHost.Shown<QuestionnaireVM>();
                var questions = ((ELMEVEX.UI.ComponentModel.IUICustomModelDescriptorProvider)questionnaire.UserFields).CreateModelDescriptor().Members
                    .OfType<IPropertyDescriptor>().Where(x => x.Setter != null).ToList();
                questions[0].Setter(questionnaire.UserFields, true);
                questions[1].Setter(questionnaire.UserFields, "Szybka dostawa");
                await JobHost.Ok(questionnaire);
                await JobHost.Close(list);
                await JobHost.Close(card);
                var saved = UnitOfWork.Instance.QuestionnaireRepository.Get(questionnaire.Model.Id.Value);
                return (saved.Name, saved.QuestionsValues.OrderBy(x => x.Id).Select(x => x.Value).ToArray());
            });

            Assert.Equal("Ankieta satysfakcji klienta", name);
            Assert.Equal(new[] { true.ToString(), "Szybka dostawa" }, answers);
        }
    }

    // The event card's files on the example profile: an attachment from the device's picker, a signature.
    [Collection(nameof(XamFormsTestHost))]
    public class EventFilesExampleTests : IDisposable
    {
        private readonly ExampleProfile m_profile = new ExampleProfile();

        public void Dispose()
        {
            VendoDependencyManager.Register<IPhotoService>(null);
            m_profile.Dispose();
        }

        // The device's file picker hands back the chosen file.
        internal sealed class PickedFile : IPhotoService
        {
            public Task<MediaInfo> SelectPicture() => throw new NotSupportedException();
            public Task<MediaInfo> CapturePicture() => throw new NotSupportedException();
            public Task<MediaInfo> SelectFile() => Task.FromResult(new MediaInfo { Path = "notatka.txt", Source = new MemoryStream(Encoding.UTF8.GetBytes("Notatka z wizyty")) });
        }

        // Add on the card's Attachments tab (its tabs drawn as tabs) asks where the file comes from; a chosen file is saved as the event's attachment.
        [Fact]
        public void Attachment_PickedOnTheAttachmentsTab_IsSavedWithTheEvent()
        {
            VendoDependencyManager.Register<IPhotoService>(new PickedFile());
            var attachments = JobHost.Run(async () =>
            {
                CardManager.ShowCard<Event>(3);
                var card = await JobHost.Shown<EventVM>();
                var tabs = await XamFormsTestHost.WaitFor(() => Application.Current.MainPage?.Navigation.ModalStack.Concat(new[] { Application.Current.MainPage })
                    .SelectMany(x => XamFormsTestHost.Descendants(x).Prepend(x)).OfType<TabbedPage>().FirstOrDefault(x => x.Children.Count > 1));
                tabs.CurrentPage = tabs.Children.Single(x => x.Title == "Attachments"); // the tab the user taps: the card's active tab
                await UIManager.ExecuteAsync(card, UICommand.Link(nameof(EventController.Add)));
                var source = await JobHost.Shown<EnumDictionaryVM>();
                source.FocusedItem = ((IEnumerable)source.Items).Cast<DisplayVM>().Single(x => Equals(x.Key, MediaOperationTypes.SelectFile));
                await JobHost.Ok(source);
                await JobHost.Until(() => card.AttachmentsAndObjectFiles.Count > 0);
                await JobHost.Close(card);
                return UnitOfWork.Instance.AttachmentRepository.GetByOwner(TypDanychRekordu.Zdarzenie, 3).ToList();
            });

            var attachment = Assert.Single(attachments);
            Assert.EndsWith("notatka.txt", attachment.Name);
            Assert.Equal("Notatka z wizyty", Encoding.UTF8.GetString(Convert.FromBase64String(attachment.Content)));
        }

        // A task (kind 3 signs on the pad): AddSignatureFile opens the pad; what is drawn there, confirmed, is saved as the
        // event's signature file (a PNG).
        [Fact]
        public void Signature_DrawnOnThePad_IsSavedAsTheEventsFile()
        {
            var files = JobHost.Run(async () =>
            {
                CardManager.ShowCard<Event>(3);
                var card = await JobHost.Shown<EventVM>();
                await UIManager.ExecuteAsync(card, UICommand.Link(nameof(EventController.AddSignatureFile)));
                var pad = await JobHost.Shown<SignaturePadVM>();
                var view = (SignaturePadView)await XamFormsTestHost.WaitFor(() => pad.AccessObject.Control);
                view.AddStroke(new[] { new Point(10, 40), new Point(30, 10), new Point(50, 40) });
                await UIManager.ExecuteAsync(pad, UICommand.Link(nameof(SignaturePadVM.Confirm)));
                await JobHost.Until(() => UnitOfWork.Instance.ObjectFileRepository.GetObjectFileListByOwner(TypDanychRekordu.Zdarzenie, 3).Any());
                await JobHost.Close(card);
                return UnitOfWork.Instance.ObjectFileRepository.GetObjectFileListByOwner(TypDanychRekordu.Zdarzenie, 3).ToList();
            });

            var file = Assert.Single(files);
            Assert.True(SignaturePadManager.IsSignatureFileName(file.Name));
        }

        // Execute on an open event of the example profile: the work first synchronizes the event with the server, which the
        // example profile has not; the synchronizer's error for the failed call is shown, the success callback (which deletes
        // an executed event there) does not run, and the card and its open event stay.
        [Fact]
        public void Execute_EndsInTheSynchronizationError_AndKeepsTheEvent()
        {
            var error = JobHost.Run(async () =>
            {
                CardManager.ShowCard<Event>(2);
                var card = await JobHost.Shown<EventVM>(x => x.Model.Id == 2);
                _ = UIManager.ExecuteAsync(card, UICommand.Link(nameof(EventController.Execute)));
                var message = await JobHost.Error();
                await JobHost.Shown<EventVM>(x => x == card);
                await JobHost.Close(card);
                return message;
            });

            Assert.Equal("Synchronizacja nie powiodła się, obiekt zablokowany do edycji", error);
            Assert.Equal(ZdarzenieStanRealizacji.Otwarte, UnitOfWork.Instance.EventRepository.Get(2)?.ERealizationState);
        }

        // The same Execute while the event's work runs: its state did not change, so the work is not stopped (the work's
        // end is awaited: Execute goes on to StopWork only once the state change is done).
        [Fact]
        public void Execute_EndingInTheSynchronizationError_LeavesTheEventsWorkRunning()
        {
            WorkManager.StartWork(TypDanychRekordu.Zdarzenie, 2);
            JobHost.Run(async () =>
            {
                CardManager.ShowCard<Event>(2);
                var card = await JobHost.Shown<EventVM>(x => x.Model.Id == 2);
                var execute = typeof(EventController).GetMethod("ExecuteInternal", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                var done = (Task)execute.Invoke(new EventController(), new object[] { card });
                await JobHost.Error();
                await done;
                await JobHost.Close(card);
                return true;
            });

            Assert.True(WorkManager.IsCurrentWork(TypDanychRekordu.Zdarzenie, 2));
        }
    }
}
