using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Design;
using TalteZa.Tests.XamForms;
using Xamarin.Forms;
using Xunit;

namespace TalteZa.Tests.Designer
{
    // The README's designer example, its lines as written, on the Forms platform as the XamForms tests set it up: the
    // designer's window opens as the app's page, and an edit of a property reaches its JSON and C# previews. (Its docked
    // layout, the outline tree and the preview panes, has no Forms controls yet: the README says so.)
    [Collection(nameof(XamFormsTestHost))]
    public class DesignerOnFormsTests
    {
        public class CustomerVM
        {
            [UIString, UILayout(10)]
            public string Name { get; set; }
            public decimal Balance { get; set; }
        }

        [Fact]
        public void ReadmeExample_OpensTheDesignerWindow_AndAnEditReachesJsonAndCode()
        {
            var customer = new CustomerVM { Name = "Anna" };
            var (designer, page) = XamFormsTestHost.Current.Run(async () =>
            {
                _ = new Application();
                // README, "The view-model designer (002)":
                var unit = new DesignViewModelUnitBuilder();
                unit.Models.Add(new DesignViewModelBuilder(typeof(CustomerVM), DesignViewModelPropertySource.ModelMember));
                var designer = new ViewModelUnitDesigner(unit, new DesignViewModelSource { Model = customer });
                designer.SaveAction = () => File.WriteAllText("CustomerVM.design.json", DesignViewModelSerializer.UnitToJson(designer.Builder));
                _ = UIManager.ShowWindowAsync(designer);

                var page = await XamFormsTestHost.WaitFor(() => (Application.Current.MainPage as NavigationPage)?.CurrentPage);
                return (designer, page);
            });

            Assert.Equal("View Model Unit Designer", page.Title);
            var json = designer.Windows.OfType<JsonPreviewWindow>().Single();
            var code = designer.Windows.OfType<CodePreviewWindow>().Single();
            Assert.Contains("\"Name\"", json.Json);

            XamFormsTestHost.Current.Run(async () =>
            {
                designer.RootModel.Properties.Single(x => x.Name == "Name").Name = "FullName";
                await Task.Yield();
            });

            Assert.Contains("FullName", json.Json);
            Assert.Contains("FullName", code.Code);
        }
    }
}
