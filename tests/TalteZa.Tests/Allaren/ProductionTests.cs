using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Allaren;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;
using Allaren.Modules.Production.ProductInspectionCards.UI.ViewModels;
using Allaren.Modules.Production.Technologies.Data.Entities;
using Allaren.Modules.Production.Technologies.Data.Repositories;
using Allaren.Modules.Production.Technologies.UI.ViewModels;
using Allaren.UI.Windows;
using Allaren.UI.Windows.Groups;
using ELMEVEX.App.Windows;
using ELMEVEX.Data.DB.SQLite;
using FenraNix.UI;
using TalteZa;
using TalteZa.Data;
using Vendo.API.DTO.Produkcja;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    [CollectionDefinition("Production", DisableParallelization = true)]
    public class ProductionCollection
    {
    }

    // The production module on the example profile (offline), through its own windows, view models, controllers and
    // repositories as the app joins them: the windows come from the app's exports (AppComponentsManager), the records
    // from VendoUnitOfWork's repositories over the profile database. Dialogs are left out: where a command opens its
    // record in a dialog, the test makes the record's view model the way the command does and runs the dialog's command.
    [Collection("Production")]
    public class ProductionTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "talteza-production-" + Guid.NewGuid().ToString("N"));

        private sealed class ConfirmingPlatform : VendoAppPlatformCore
        {
            public override Task<bool> ShowConfirmation(string title, string message) => Task.FromResult(true);
        }

        public ProductionTests()
        {
            Directory.CreateDirectory(m_dir);
            DbManager.LinkProviderFactory = id => new SQLiteLinkProvider($"Data Source={Path.Combine(m_dir, $"TalteZa{id}.sqlite")};Pooling=False");
            DbManager.InitializeDatabase(1, true);
            VendoAppPlatformCore.Initialize(new ConfirmingPlatform());
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        private static async Task<T> OpenWindow<T>(string uniqueKey)
        {
            var window = AppComponentsManager.ExportManager.GetExportInstances<IAppWindowDefinition>()
                .OfType<VendoAppWindow>().Single(x => x.UniqueKey == uniqueKey);
            Assert.Same(ProductionWindowsGroup.Instance, window.Group);
            Assert.True(window.Available);
            return (T)await window.CreateContent();
        }

        private static string[] Rows<T>(object items, Func<T, string> text) => ((IEnumerable)items).Cast<T>().Select(text).ToArray();

        [Fact]
        public async Task Technology_IsAddedWithOperations_AndAnOperationIsDeleted()
        {
            var page = await OpenWindow<TechnologiesPageVM>("Technologies");
            Assert.Equal(new[] { "TECH-SOK" }, Rows<TechnologyListItemVM>(page.Items.Items, x => x.Model.Code));

            // TechnologiesController.Add: a new technology in its record, saved by TechnologyController.Save
            var technology = await VendoAsyncClassFactory.CreateEntityVM<TechnologyVM, Technology>(new Technology());
            technology.General.Basic.Code = "TECH-DZEM";
            technology.General.Basic.Name = "Dżem truskawkowy";
            var saved = await new TechnologyController { VM = technology }.Save();
            Assert.IsType<UIWindowCloseRequest>(saved);
            page.Items.TryRefresh(true);
            Assert.Equal(new[] { "TECH-DZEM", "TECH-SOK" }, Rows<TechnologyListItemVM>(page.Items.Items, x => x.Model.Code));

            // TechnologyOperationsController.Add, twice: the operation's dialog saves it with Ok (EntityEditableController)
            var operations = new TechnologyOperationsController { VM = technology.Operations };
            foreach (var name in new[] { "Mycie", "Gotowanie" })
            {
                var model = new TechnologyOperation { TypOperacji = KKWNodType.Normal, TechnologiaID = technology.Model.Id ?? 0 };
                var operation = await VendoAsyncClassFactory.CreateEntityVM<TechnologyOperationVM, TechnologyOperation>(model, null);
                operation.General.Basic.Name = name;
                await new TechnologyOperationController().Ok(operation);
            }
            technology.Operations.TryRefresh(true);
            Assert.Equal(new[] { "1 Mycie", "2 Gotowanie" }, Rows<TechnologyOperationListItemVM>(technology.Operations.Items, x => x.Lp + " " + x.Name));
            Assert.Equal(UICommandStatus.Available, operations.CanMoveUp(technology.Operations));

            // TechnologyOperationsController.Delete: the selected operation, after the user confirms
            technology.Operations.IsMultipleSelectMode = true;
            technology.Operations.SelectedItems.Add(((IList)technology.Operations.Items)[0]);
            await operations.Delete();
            technology.Operations.TryRefresh(true);
            Assert.Equal(new[] { "Gotowanie" }, Rows<TechnologyOperationListItemVM>(technology.Operations.Items, x => x.Name));
            Assert.Equal(UICommandStatus.UnavailableHidden, operations.CanMoveDown(technology.Operations));
        }
    }
}
