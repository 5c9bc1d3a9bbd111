using System.Linq;
using FenraNix.UI.Design.Controls;
using FenraNix.UI.Design.Models;
using TalteZa.Modules.CRM.Events.ViewModels;
using TalteZa.Tests.UI;
using Xunit;

namespace TalteZa.Tests.Crm
{
    public class EventPriorityDialogTests
    {
        // The event card's ChangePriority dialog (older API): the priority is its one field, a whole number.
        [Fact]
        public void PriorityDialog_ShowsThePriorityAsAWholeNumberField()
        {
            var model = new OlderApiTests.TestPlatform().ResolveModel(new EventSelectPriorityVM { Priority = 2 });
            var field = model.ViewElements.OfType<UIProperty>().Single();

            Assert.Equal(nameof(EventSelectPriorityVM.Priority), field.Name);
            Assert.Equal(0, ((NumericControlSettings)field.Control).DecimalPlaces);
        }
    }
}
