/*
 * Builds two component-model pieces directly and checks their results. A method descriptor made by
 * TypeDescriptorBuilder is invoked on a Calculator. A DataSourceAdapter, made through a
 * DataSourceManager subclass on the shared test platform, turns a Row array into cells whose
 * alignment comes from the attribute on Row.Amount. The adapter must be initialized and prepared
 * to read all rows before any cell is read.
 */
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using Xunit;

namespace TalteZa.Tests.UI
{
    /// <summary>
    /// The component model under the views: a type's members as descriptors (TypeDescriptorBuilder), and a list's
    /// columns resolved from its item type's attributes (ModelColumnResolver) into the cells of a DataSourceAdapter.
    /// </summary>
    public class ComponentModelTests
    {
        public class Calculator
        {
            public int Add(int a, int b) => a + b;
        }

        public class Row
        {
            [UIListColumn, UIAlignment(UIAlignment.Far, UIAlignment.Center)]
            public decimal Amount { get; set; }
        }

        /// <summary>
        /// Subclasses DataSourceManager only to reach the protected CreateAdapter; the platform
        /// from OlderApiTests returns null for its app context and its control parts.
        /// </summary>
        private sealed class Lists : DataSourceManager
        {
            public Lists() : base(new OlderApiTests.TestPlatform()) { }
            public DataSourceAdapter Adapter(object source) => CreateAdapter(null, source, null);
        }

        [Fact]
        public void ConfiguredMethod_CreatedDescriptor_InvokesTheMethod()
        {
            // The parameter names a and b are expected to come from Add's own signature.
            var method = new TypeDescriptorBuilder(typeof(Calculator)).ConfigureMethod(nameof(Calculator.Add)).Create();

            Assert.Equal(5, method.Invoke(new Calculator(), new object[] { 2, 3 }));
            Assert.Equal(new[] { "a", "b" }, method.Parameters.Select(x => x.Name));
        }

        [Fact]
        public async Task Column_KeepsHorizontalAndVerticalAlignment()
        {
            var adapter = new Lists().Adapter(new[] { new Row { Amount = 1m } });
            // Both awaits come before GetCell, in this order. The Amount column's index is then
            // looked up by name rather than assumed.
            await adapter.InitializeAsync();
            await adapter.PrepareToReadAllAsync();

            var cell = adapter.GetCell(0, adapter.Columns[nameof(Row.Amount)].Index);
            Assert.Equal((UIAlignment.Far, UIAlignment.Center), (cell.Alignment, cell.VerticalAlignment));
        }
    }
}
