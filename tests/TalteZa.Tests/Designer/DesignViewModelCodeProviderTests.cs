/*
 * Checks the C# source that DesignViewModelCodeProvider writes for a designer model: the exact
 * text for the sample unit's first model, and, when a source model is given, properties that read
 * and write its members through a private _model field.
 */
using FenraNix.UI.Design;
using Xunit;

namespace TalteZa.Tests.Designer
{
    public class DesignViewModelCodeProviderTests
    {
        [Fact]
        public void SmallModel_IsWrittenAsCSharpClass()
        {
            var model = DesignerSamples.CreateUnit().Models[0];

            // A null source: no model object backs the properties.
            var code = DesignViewModelCodeProvider.GetModelCode(model, null);

            // CRLF becomes LF before comparing, so the expected text holds whatever line ending
            // the generator writes.
            Assert.Equal(string.Join("\n",
                "using FenraNix.UI;",
                "using FenraNix.UI.Annotations;",
                "using System;",
                "",
                "public class Customer",
                "{",
                "\t[UILayout(10, Alignment = UILayoutAlignment.Fill)]",
                "public string Name { get; set; }",
                "\tpublic decimal Price { get; set; }",
                "\tpublic decimal Quantity { get; set; }",
                "\tpublic decimal Total => Price * Quantity;",
                "\tpublic IList<Order> Orders { get; set; } = new List<Order>() {",
                "\tnew { Number = \"A1\" },",
                "\tnew { Number = \"A2\" }",
                "};",
                "",
                "}",
                ""), code.Replace("\r\n", "\n"));
        }

        [Fact]
        public void ModelMemberProperty_ReadsAndWritesTheModelField()
        {
            var model = new DesignViewModelBuilder("Card");
            // A ModelMember property whose Expression names a member of the source model's type.
            model.Properties.Add(new DesignViewModelPropertyBuilder(typeof(string), "City") { Source = DesignViewModelPropertySource.ModelMember, Expression = "City" });
            var source = new DesignViewModelSource { Model = new PropertySourceTests.Address() };

            var code = DesignViewModelCodeProvider.GetModelCode(model, source);

            // The generated code adds a using for the source model's namespace and calls the
            // nested type by its outer class name.
            Assert.Contains("using TalteZa.Tests.Designer;", code);
            Assert.Contains("\tprivate PropertySourceTests.Address _model;", code);
            Assert.Contains("\tget => _model.City;", code);
            Assert.Contains("\tset => _model.City = value;", code);
        }
    }
}
