using Allaren.API.DTO;
using TalteZa.Commands;
using TalteZa.Data;
using TalteZa.Modules.CRM.Events.Data;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.App.Profiles
{
    // Stop work (the page header's command) on the example profile: offered only while a work runs (the event card's
    // Start work begins one on the event); it ends the work, locally too, and is offered no more.
    [Collection(nameof(XamFormsTestHost))]
    public class StopWorkTests : System.IDisposable
    {
        private readonly ExampleProfile m_profile = new ExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void StopWork_EndsTheRunningWork_AndIsOfferedOnlyWhileOneRuns()
        {
            var command = new StopWorkCommand();
            Assert.False(command.Status.Available);

            WorkManager.StartWork(TypDanychRekordu.Zdarzenie, 1); // what the event card's StartWork does after saving
            Assert.True(command.Status.Available);
            Assert.NotNull(UnitOfWork.Instance.WorkRepository.GetCurrentWork());

            command.Execute();

            Assert.False(WorkManager.IsWorkingNow);
            Assert.Null(UnitOfWork.Instance.WorkRepository.GetCurrentWork());
            Assert.False(command.Status.Available);
        }
    }
}
