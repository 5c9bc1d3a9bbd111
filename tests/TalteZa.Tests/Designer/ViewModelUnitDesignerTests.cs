/*
 * Renames the selected computed property Total to Amount and checks that the rename reaches every
 * view of the designer. It appears in the model outline, the JSON preview (spaces are removed
 * before matching), the generated code as an expression-bodied property, and the live preview.
 * There Amount is 0m because Price and Quantity are unset. Version then differs from SavedVersion.
 */
using System.Linq;
using FenraNix.UI.Design;
using Xunit;

namespace TalteZa.Tests.Designer
{
    public class ViewModelUnitDesignerTests
    {
        [Fact]
        public void EditedProperty_ShowsInOutlineJsonCodeAndPreview()
        {
            var designer = new ViewModelUnitDesigner(DesignerSamples.CreateUnit());
            var total = designer.RootModel.Properties.Single(x => x.Name == "Total");
            designer.Select(total);

            total.Name = "Amount";

            Assert.Equal(new[] { "Customer", "Order" }, designer.Models.Select(x => x.Name));
            Assert.Contains("Amount", designer.RootModel.TreeChildren.Select(x => x.Name));
            Assert.Contains("\"Name\":\"Amount\"", designer.Windows.OfType<JsonPreviewWindow>().Single().Json.Replace(" ", ""));
            Assert.Contains("public decimal Amount => Price * Quantity;", designer.Windows.OfType<CodePreviewWindow>().Single().Code);
            var preview = Assert.IsType<DesignViewModel>(designer.Windows.OfType<ViewPreviewWindow>().Single().Preview);
            Assert.Equal(0m, preview["Amount"]);
            Assert.NotEqual(designer.SavedVersion, designer.Version);
        }
    }
}
