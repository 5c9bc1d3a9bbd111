using System.Linq;
using System.Threading.Tasks;
using Allaren;
using Allaren.Framework;
using Allaren.Framework.Attributes;
using Allaren.UI.Windows;
using ELMEVEX.App.Windows;
using ELMEVEX.ComponentModel.Composition;
using Xunit;

namespace TalteZa.Tests.App
{
    // The app framework: windows are found by their export attribute, an asynchronous window hands the window list the
    // content it creates; a platform service is the class that a loaded assembly exports with
    // [VendoDependencyExport(typeof(contract))].
    public class AppFrameworkTests
    {
        public interface ITestClockService { int Ticks { get; } }

        public interface INotExportedService { }

        [VendoDependencyExport(typeof(ITestClockService))]
        public class TestClockService : ITestClockService { public int Ticks => 42; }

        [VendoAppWindowExport]
        public class TestWindow : VendoAppWindowBase
        {
            public override string Caption => "Test";
            public override object CreateContent(IAppWindowContainer container) => "content";
        }

        [VendoAppWindowExport]
        public class AsyncTestWindow : VendoAppWindow
        {
            public override string Caption => "Async";
            public override async Task<object> CreateContent()
            {
                await Task.Yield();
                return "async content";
            }
        }

        [Fact]
        public void Windows_are_exported_by_their_attribute_and_create_their_content()
        {
            var windows = new ExportComponentManager(typeof(AppFrameworkTests).Assembly).GetExports<IAppWindowDefinition>();

            var test = windows.Single(x => x.Type == typeof(TestWindow)).Instance;
            var async = windows.Single(x => x.Type == typeof(AsyncTestWindow)).Instance;
            Assert.Equal("content", test.CreateContent(null));
            Assert.Equal("async content", async.CreateContent(null));
        }

        [Fact]
        public void DependencyManager_hands_out_the_exported_service_once()
        {
            var first = VendoDependencyManager.Get<ITestClockService>();

            Assert.IsType<TestClockService>(first);
            Assert.Same(first, VendoDependencyManager.Get<ITestClockService>());
            Assert.Null(VendoDependencyManager.Get<INotExportedService>());
        }
    }
}
