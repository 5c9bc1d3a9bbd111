using TalteZa.Data;
using TalteZa.Modules.CRM.Events.Controllers;
using TalteZa.Modules.CRM.Events.ViewModels;
using TalteZa.Tests.App.Jobs;
using Xunit;

namespace TalteZa.Tests.Crm
{
    // The example's open task (realization state 0) can be edited and worked on; its done presentation (1) cannot.
    // Before, 0 read as cancelled: the card hid Ok/Apply, StartWork and the signature, and offered Open instead.
    public class EventRealizationStateTests : System.IDisposable
    {
        private readonly ExampleProfile m_profile = new ExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void AnOpenEvent_OffersWork_ADoneOneDoesNot()
        {
            var controller = new EventController();
            var open = new EventVM(UnitOfWork.Instance.EventRepository.Get(3));
            var done = new EventVM(UnitOfWork.Instance.EventRepository.Get(1));

            Assert.True(controller.CanStartWork(open).Available);
            Assert.False(controller.CanOpen(open).Available);
            Assert.False(controller.CanStartWork(done).Available);
        }
    }
}
