using System.Collections.Generic;
using System.Data;
using FenraNix.UI.Design;
using FenraNix.UI.Components;
using FenraNix.UI.Design.Sources;
using Xunit;

namespace TalteZa.Tests.Designer
{
    /// <summary>
    /// Checks that each property source gives its value on a view model built from the sample unit.
    /// The SQL source is registered once, in the static constructor, with delegates that record
    /// their calls in s_sqlCalls. CreateViewModel adds one property to Customer and then sets Name
    /// to "Anna" and Quantity to 4m. The expected values below are worked from these two values.
    /// The remaining tests cover writing back to the model, reading a model member once, one-time
    /// expressions, and builds that fail with a reason.
    /// </summary>
    public class PropertySourceTests
    {
        public class Address
        {
            public string City { get; set; }
        }

        /// <summary>
        /// Shared by every test in the class; a test clears it before it counts the calls.
        /// </summary>
        private static readonly List<(string Sql, object[] Arguments)> s_sqlCalls = new List<(string, object[])>();

        static PropertySourceTests()
        {
            // Registers only when no Sql source is found, so a source that is already registered
            // is kept. The first delegate records each call and answers 7L, which the Sql cases
            // expect once it is converted to int. The second answers an empty table.
            if (DesignPropertySourceProvider.Find(DesignViewModelPropertySource.Sql) == null)
                DesignPropertySourceProvider.RegisterSqlSource(
                    (sql, arguments) => { s_sqlCalls.Add((sql, arguments)); return 7L; },
                    (sql, arguments) => new DataTable());
        }

        private static DesignViewModel CreateViewModel(string name, System.Type type, string source, string expression, DesignViewModelSource modelSource)
        {
            var unit = DesignerSamples.CreateUnit();
            // The new property goes on Models[0], which is Customer, so its expression can use
            // Name and Quantity.
            unit.Models[0].Properties.Add(new DesignViewModelPropertyBuilder(type, name) { Source = source, Expression = expression });
            var viewModel = DesignerSamples.Create(unit, modelSource);
            // These values are set after the build. For example, "Quantity * 2 + 1" gives 4 * 2 +
            // 1 = 9, "Name.Length" gives 4, and "{Name} x{Quantity}" gives "Anna x4".
            viewModel["Name"] = "Anna";
            viewModel["Quantity"] = 4m;
            return viewModel;
        }

        [Theory]
        [InlineData(DesignViewModelPropertySource.Expression, typeof(decimal), "Quantity * 2 + 1", 9)]
        [InlineData(DesignViewModelPropertySource.Member, typeof(int), "Name.Length", 4)]
        [InlineData(DesignViewModelPropertySource.ModelMember, typeof(string), "City", "Oslo")]
        [InlineData(DesignViewModelPropertySource.Dictionary, typeof(int), "Discount", 5)]
        [InlineData(DesignViewModelPropertySource.FormattedString, typeof(string), "{Name} x{Quantity}", "Anna x4")]
        [InlineData(DesignViewModelPropertySource.FormattedString, typeof(string), "{{ {Name} }}", "{ Anna }")]
        [InlineData(DesignViewModelPropertySource.Sql, typeof(int), "SELECT COUNT(*) FROM t WHERE q = {Quantity}", 7)]
        public void EachSource_ResolvesItsValue(string source, System.Type type, string expression, object expected)
        {
            // The model's City ("Oslo") feeds the ModelMember case, and the dictionary entry
            // Discount = 5 feeds the Dictionary case.
            var modelSource = new DesignViewModelSource { Model = new Address { City = "Oslo" } };
            modelSource.Dictionary["Discount"] = 5;

            var viewModel = CreateViewModel("Value", type, source, expression, modelSource);

            // The inline values are int or string, so the expected value is first converted to the
            // property's type (9 becomes 9m for decimal) to make Equal compare like with like.
            Assert.Equal(System.Convert.ChangeType(expected, type), viewModel["Value"]);
        }

        [Fact]
        public void SqlSource_PassesExpressionValuesAsParameters()
        {
            var viewModel = CreateViewModel("Count", typeof(int), DesignViewModelPropertySource.Sql, "SELECT COUNT(*) FROM t WHERE q = {Quantity}", new DesignViewModelSource());
            // Cleared after the view model is built and its values are set, so only the calls made
            // by the read below are counted.
            s_sqlCalls.Clear();

            Assert.Equal(7, viewModel["Count"]);
            var (sql, arguments) = Assert.Single(s_sqlCalls);
            // The {Quantity} placeholder becomes the positional {0}, and its value, 4m, is passed
            // as an argument instead of being written into the SQL text.
            Assert.Equal("SELECT COUNT(*) FROM t WHERE q = {0}", sql);
            Assert.Equal(new object[] { 4m }, arguments);
        }

        [Fact]
        public void NoneAndWritableSources_KeepTheSetValue()
        {
            var modelSource = new DesignViewModelSource { Model = new Address { City = "Oslo" } };
            var viewModel = CreateViewModel("City", typeof(string), DesignViewModelPropertySource.ModelMember, "City", modelSource);

            viewModel["City"] = "Bergen";

            // Setting a ModelMember property writes through to the model's City, while the other
            // properties keep their values.
            Assert.Equal("Bergen", ((Address)modelSource.Model).City);
            Assert.Equal("Anna", viewModel["Name"]);
        }

        [Fact]
        public void ModelMember_IsReadOnceUntilAValueIsSetOrTheModelIsRefreshed()
        {
            var modelSource = new DesignViewModelSource { Model = new CountedAddress { City = "Oslo" } };
            var viewModel = CreateViewModel("City", typeof(string), DesignViewModelPropertySource.ModelMember, "City", modelSource);
            var model = (CountedAddress)modelSource.Model;

            // The tuple is read left to right: City, Name, City. The model's getter counts only
            // one read, so the second City read reuses the first value.
            Assert.Equal(("Oslo", "Anna", "Oslo"), (viewModel["City"], viewModel["Name"], viewModel["City"]));
            Assert.Equal(1, model.Reads);

            // Refresh with a new model makes City be read again, this time from the new model.
            viewModel.Refresh(new CountedAddress { City = "Bergen" });

            Assert.Equal("Bergen", viewModel["City"]);
        }

        public class CountedAddress
        {
            private string _city;
            public int Reads;
            /// <summary>
            /// The getter counts every read, which lets the test see how often the view model reads
            /// the model.
            /// </summary>
            public string City { get { Reads++; return _city; } set => _city = value; }
        }

        [Fact]
        public void OneTimeExpression_KeepsItsFirstValue_ExpressionFollows()
        {
            var unit = DesignerSamples.CreateUnit();
            // First uses a one-time expression and Current a plain one, over the same Quantity.
            // With Quantity at 1m, both give 1m. After Quantity becomes 2m, First still gives 1m
            // and Current gives 2m.
            unit.Models[0].Properties.Add(new DesignViewModelPropertyBuilder(typeof(decimal), "First") { Source = DesignViewModelPropertySource.OneTimeExpression, Expression = "Quantity" });
            unit.Models[0].Properties.Add(new DesignViewModelPropertyBuilder(typeof(decimal), "Current") { Source = DesignViewModelPropertySource.Expression, Expression = "Quantity" });
            var viewModel = DesignerSamples.Create(unit, new DesignViewModelSource());
            viewModel["Quantity"] = 1m;
            Assert.Equal(1m, viewModel["First"]);

            viewModel["Quantity"] = 2m;

            Assert.Equal((1m, 2m), ((decimal)viewModel["First"], (decimal)viewModel["Current"]));
        }

        [Theory]
        [InlineData("Value + 1", "recursive call")]
        [InlineData("Unknown + 1", "Unknown")]
        public void BadExpression_FailsTheBuildWithItsReason(string expression, string reason)
        {
            var unit = DesignerSamples.CreateUnit();
            unit.Models[0].Properties.Add(new DesignViewModelPropertyBuilder(typeof(decimal), "Value") { Source = DesignViewModelPropertySource.Expression, Expression = expression });
            var state = new DataStateBuilder();

            Assert.Null(unit.TryCreate(new DesignViewModelSource(), state));
            Assert.Contains(reason, state.Create().GetDescription(DataStateType.Information));
        }
    }
}
