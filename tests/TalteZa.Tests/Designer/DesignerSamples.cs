/*
 * Builds the two-model design unit that the designer tests start from and turns a unit into a
 * DesignViewModel for a given source. Each CreateUnit call makes new builders, so a test can add
 * properties to Models[0] (Customer) without touching other tests. Create builds the definition
 * and fails the test at once, with the collected state text as its message, when the build gives
 * null.
 */
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.Design;

namespace TalteZa.Tests.Designer
{
    /// <summary>
    /// A small designed unit: a Customer with plain, computed and JSON-defaulted properties, and the Order model it lists.
    /// </summary>
    internal static class DesignerSamples
    {
        public static DesignViewModelUnitBuilder CreateUnit()
        {
            var customer = new DesignViewModelBuilder("Customer");
            var name = new DesignViewModelPropertyBuilder(typeof(string), "Name");
            name.Attributes.Add(new DesignViewModelAttributeBuilder(typeof(UILayoutAttribute)) { ["Order"] = 10, ["Alignment"] = UILayoutAlignment.Fill });
            customer.Properties.Add(name);
            customer.Properties.Add(new DesignViewModelPropertyBuilder(typeof(decimal), "Price"));
            customer.Properties.Add(new DesignViewModelPropertyBuilder(typeof(decimal), "Quantity"));
            // Total has no stored value: it is computed from Price and Quantity, so it gives 0m
            // until both are set.
            customer.Properties.Add(new DesignViewModelPropertyBuilder(typeof(decimal), "Total") { Source = DesignViewModelPropertySource.Expression, Expression = "Price * Quantity" });
            // Orders names its type only as text ("IList<Order>"), and its default comes from
            // JSON: two orders, each setting Order's Number property.
            customer.Properties.Add(new DesignViewModelPropertyBuilder("Orders")
            {
                TypeName = "IList<Order>",
                DefaultValueSource = DesignViewModelPropertyDefaultValueSource.Json,
                DefaultValueExpression = "[{\"Number\":\"A1\"},{\"Number\":\"A2\"}]"
            });

            var order = new DesignViewModelBuilder("Order");
            var number = new DesignViewModelPropertyBuilder(typeof(string), "Number");
            number.Attributes.Add(new DesignViewModelAttributeBuilder(typeof(ELMEVEX.UI.Attributes.UIStaticAttribute)) { ["Type"] = UIStaticType.Info });
            order.Properties.Add(number);

            var unit = new DesignViewModelUnitBuilder();
            // Customer must be added before Order: tests reach Customer as Models[0], and the
            // designer test expects the models listed as Customer, Order.
            unit.Models.Add(customer);
            unit.Models.Add(order);
            return unit;
        }

        public static DesignViewModel Create(DesignViewModelUnitBuilder unit, DesignViewModelSource source)
        {
            var state = new DataStateBuilder();
            // TryCreate gives null when a property cannot be built and writes the reasons into
            // state.
            var definition = unit.TryCreate(source, state);
            Xunit.Assert.True(definition != null, state.ToString());
            return new DesignViewModel(definition, source);
        }
    }
}
