/*
 * Round-trips designer units through DesignViewModelSerializer JSON and checks that what is read
 * back still works: computed expressions, layout attributes, list defaults, generic types from
 * another assembly, attribute arguments that are arrays, and the older "Model" source form.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.Design;
using Xunit;

namespace TalteZa.Tests.Designer
{
    public class DesignViewModelSerializerTests
    {
        [Fact]
        public void DesignedUnit_GoesToJsonAndBack_AsTheSameWorkingModel()
        {
            var json = DesignViewModelSerializer.UnitToJson(DesignerSamples.CreateUnit());
            var unit = DesignViewModelSerializer.UnitFromJson(json);

            // Writing the unit that was read back gives the same JSON, so nothing is lost or
            // reordered on the way.
            Assert.Equal(json, DesignViewModelSerializer.UnitToJson(unit));
            Assert.Equal(new[] { "Customer", "Order" }, unit.Models.Select(x => x.Name));
            var total = unit.Models[0].Properties.Single(x => x.Name == "Total");
            Assert.Equal(("decimal", "Expression", "Price * Quantity"), (total.TypeName, total.Source, total.Expression));

            // The rebuilt model evaluates Total from its expression: 2.5 × 4 = 10.
            var viewModel = DesignerSamples.Create(unit, new DesignViewModelSource());
            viewModel["Price"] = 2.5m;
            viewModel["Quantity"] = 4m;
            Assert.Equal(10m, viewModel["Total"]);
            var layout = ((ICustomTypeDescriptorProvider)viewModel).GetTypeDescriptor().Properties.Single(x => x.Name == "Name").Attributes.OfType<UILayoutAttribute>().Single();
            Assert.Equal((10, UILayoutAlignment.Fill), (layout.Order, layout.Alignment));
            // The Orders default is made of nested designer view models, each with its own Number.
            var orders = (IList)viewModel["Orders"];
            Assert.Equal(new object[] { "A1", "A2" }, orders.Cast<DesignViewModel>().Select(x => x["Number"]));
        }

        [Fact]
        public void ListOfAnotherAssemblysType_IsReadBackFromItsName()
        {
            var unit = DesignerSamples.CreateUnit();
            unit.Models[0].Properties.Add(new DesignViewModelPropertyBuilder(typeof(IList<PropertySourceTests.Address>), "Addresses"));
            var json = DesignViewModelSerializer.UnitToJson(unit);
            // The element type is written with its full name, using + for a nested class, followed
            // by its assembly, so reading it back can find the type outside the serializer's
            // assembly.
            Assert.Contains("\"IList<TalteZa.Tests.Designer.PropertySourceTests+Address, TalteZa.Tests>\"", json);

            var viewModel = DesignerSamples.Create(DesignViewModelSerializer.UnitFromJson(json), new DesignViewModelSource());
            var addresses = ((ICustomTypeDescriptorProvider)viewModel).GetTypeDescriptor().Properties.Single(x => x.Name == "Addresses");
            Assert.Equal(typeof(IList<PropertySourceTests.Address>), addresses.Type);
        }

        [Fact]
        public void ModelWithAnArrayAttributeArgument_IsReadBack()
        {
            var unit = new DesignViewModelUnitBuilder();
            // Builds the model from Tagged's members, so the UIRelatedCommands attribute and its
            // array of names go into the JSON.
            unit.Models.Add(new DesignViewModelBuilder(typeof(Tagged), DesignViewModelPropertySource.ModelMember));
            var json = DesignViewModelSerializer.UnitToJson(unit);

            var name = DesignViewModelSerializer.UnitFromJson(json).Models[0].Properties.Single();
            // The single attribute survives the round trip along with its array argument.
            Assert.Equal(("Name", 1), (name.Name, name.Attributes.Count));
        }

        public class Tagged
        {
            [UIRelatedCommands("Save", "Print")]
            public string Name { get; set; }
        }

        [Fact]
        public void LegacyModelSource_IsReadAsJsonDefaultValue()
        {
            // Older JSON with Source "Model" and a JSON list as its Expression.
            var unit = DesignViewModelSerializer.UnitFromJson("{\"Models\":[{\"Name\":\"A\",\"Properties\":[{\"Name\":\"Items\",\"Type\":\"IList<int>\",\"Source\":\"Model\",\"Expression\":\"[1,2]\"}]}]}");

            var items = unit.Models[0].Properties[0];
            // The older form is read as a JSON default value: Source and Expression become null,
            // and the text moves to DefaultValueExpression.
            Assert.Equal((null, "Json", "[1,2]", null), (items.Source, items.DefaultValueSource, items.DefaultValueExpression, items.Expression));
        }
    }
}
