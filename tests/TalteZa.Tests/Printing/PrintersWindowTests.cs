using System.Linq;
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Models;
using TalteZa.Modules.Printers;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.UI;
using Xunit;

namespace TalteZa.Tests.Printing
{
    // The printers window (Settings -> Printers): Add in its menu, Delete on a printer's row.
    public class PrintersWindowTests : System.IDisposable
    {
        private readonly ExampleProfile m_profile = new ExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void PrintersWindow_OffersAdd_AndDeleteOnTheRow()
        {
            var model = new OlderApiTests.TestPlatform().ResolveModel(new PrintersVM());
            var commands = model.MenuElements.OfType<UIElementCommand>().ToDictionary(x => x.Name);

            Assert.Equal(UICommandSection.Navigation, commands["Add"].Section);
            Assert.Equal(UICommandSection.Node, commands["Delete"].Section & UICommandSection.Node);
            Assert.Equal(nameof(PrintersVM.Items), commands["Delete"].ContextMemberName);
        }
    }
}
