/*
 * The production module is exercised end to end on a SQLite database created in a new temporary
 * folder for each test. The constructor points DbManager at that folder, initializes database 1
 * and installs a platform that answers every confirmation with yes. Dispose puts the previous
 * platform back and then leaves the folder. Tests open windows by unique key through OpenWindow,
 * change records through controllers, repositories or view models, and read lists back as text
 * with Rows. DbManager.LinkProviderFactory and VendoAppPlatformCore.Current are static, so the
 * collection runs its tests one at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Allaren;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Modules.Production.OrderPositions;
using Allaren.Modules.Production.OrderPositions.Data.Models;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;
using Allaren.Modules.Production.ProductInspectionCards.Data.Models;
using Allaren.Modules.Production.ProductInspectionCards.Data.Repositories;
using Allaren.Modules.Production.ProductInspectionCards.UI.ViewModels;
using Allaren.Modules.Production.Technologies.Data.Entities;
using Allaren.Modules.Production.Technologies.Data.Models;
using Allaren.Modules.Production.Technologies.Data.Repositories;
using Allaren.Modules.Production.Technologies.UI.ViewModels;
using Allaren.Modules.Production.Workstations.Data;
using Allaren.UI.Windows;
using Allaren.UI.Windows.Groups;
using ELMEVEX.App.Windows;
using ELMEVEX.Data.DB.SQLite;
using FenraNix.UI;
using FenraNix.UI.Components;
using FenraNix.UI.Controls;
using FenraNix.UI.Design;
using FenraNix.UI.Design.Models;
using TalteZa;
using TalteZa.Data;
using TalteZa.Entities;
using Vendo.API.DTO.Produkcja;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    /// <summary>
    /// Parallel runs are off because each test replaces static database and platform settings. Two
    /// tests running together would read each other's database file and platform.
    /// </summary>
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
        /// <summary>
        /// The Guid's "N" format gives 32 hex digits with no hyphens, so each test instance gets a
        /// folder, and a database file, of its own.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "talteza-production-" + Guid.NewGuid().ToString("N"));

        // the platform answers the confirmations (yes); it is current for the test only, the one before it comes back after
        private sealed class ConfirmingPlatform : VendoAppPlatform
        {
            /// <summary>
            /// Every confirmation resolves to true without any UI, so commands such as Delete go
            /// ahead.
            /// </summary>
            public override Task<bool> ShowConfirmation(string title, string message) => Task.FromResult(true);
        }

        /// <summary>
        /// The static Current property is set through its PropertyInfo with a null target, both
        /// when installing the test platform and when restoring the old one.
        /// </summary>
        private static readonly System.Reflection.PropertyInfo s_currentPlatform = typeof(VendoAppPlatformCore).GetProperty(nameof(VendoAppPlatformCore.Current));
        /// <summary>
        /// This captures the platform that was current when the test instance was built, so Dispose
        /// can restore exactly that instance.
        /// </summary>
        private readonly VendoAppPlatformCore m_platform = VendoAppPlatformCore.Current;

        public ProductionTests()
        {
            Directory.CreateDirectory(m_dir);
            // Each database id gets its own file, for example id 1 gives TalteZa1.sqlite in m_dir.
            // With Pooling=False a closed connection is not kept open in a pool.
            DbManager.LinkProviderFactory = id => new SQLiteLinkProvider($"Data Source={Path.Combine(m_dir, $"TalteZa{id}.sqlite")};Pooling=False");
            // This must follow the factory assignment, because it reaches database 1 through the
            // provider set just above.
            DbManager.InitializeDatabase(1, true);
            // The platform is swapped last, after the database exists. Dispose undoes this step
            // first.
            s_currentPlatform.SetValue(null, new ConfirmingPlatform());
        }

        public void Dispose()
        {
            s_currentPlatform.SetValue(null, m_platform);
            TestFolders.Leave(m_dir);
        }

        /// <summary>
        /// Single throws unless exactly one exported VendoAppWindow has the key. The window must
        /// belong to the production group and be available. Its created content is cast to T, which
        /// throws InvalidCastException on a mismatch.
        /// </summary>
        private static async Task<T> OpenWindow<T>(string uniqueKey)
        {
            var window = AppComponentsManager.ExportManager.GetExportInstances<IAppWindowDefinition>()
                .OfType<VendoAppWindow>().Single(x => x.UniqueKey == uniqueKey);
            Assert.Same(ProductionWindowsGroup.Instance, window.Group);
            Assert.True(window.Available);
            return (T)await window.CreateContent();
        }

        /// <summary>
        /// Each item of the non-generic list is cast to T and turned into text, keeping the list's
        /// order.
        /// </summary>
        private static string[] Rows<T>(object items, Func<T, string> text) => ((IEnumerable)items).Cast<T>().Select(text).ToArray();

        [Fact]
        public async Task Technology_IsAddedWithOperations_AndAnOperationIsDeleted()
        {
            var page = await OpenWindow<TechnologiesPageVM>("Technologies");
            Assert.Equal(new[] { "TECH-SOK" }, Rows<TechnologyListItemVM>(page.Items.Items, x => x.Model.Code));

            // TechnologiesController.Add: a new technology in its record, saved by TechnologyController.Save
            var technology = await VendoAsyncClassFactory.CreateEntityVM<TechnologyVM, Technology>(new Technology());
            // The fields are set on the General.Basic page of the record view model, which Save
            // reads.
            technology.General.Basic.Code = "TECH-DZEM";
            technology.General.Basic.Name = "Dżem truskawkowy";
            var saved = await new TechnologyController { VM = technology }.Save();
            // A successful save here returns a UIWindowCloseRequest, which is the result that
            // closes the record's window.
            Assert.IsType<UIWindowCloseRequest>(saved);
            // The page does not change on its own when the technology is saved, so it is reloaded
            // before reading. The new code sorts ahead of TECH-SOK.
            page.Items.TryRefresh(true);
            Assert.Equal(new[] { "TECH-DZEM", "TECH-SOK" }, Rows<TechnologyListItemVM>(page.Items.Items, x => x.Model.Code));

            // TechnologyOperationsController.Add, twice: the operation's dialog saves it with Ok (EntityEditableController)
            var operations = new TechnologyOperationsController { VM = technology.Operations };
            foreach (var name in new[] { "Mycie", "Gotowanie" })
            {
                // The operation is tied to the technology just saved. The value falls back to 0
                // only if Model.Id is still null.
                var model = new TechnologyOperation { TypOperacji = KKWNodType.Normal, TechnologiaID = technology.Model.Id ?? 0 };
                var operation = await VendoAsyncClassFactory.CreateEntityVM<TechnologyOperationVM, TechnologyOperation>(model, null);
                operation.General.Basic.Name = name;
                // Ok saves each operation in turn, so Lp runs in saving order: 1 Mycie, then 2
                // Gotowanie.
                await new TechnologyOperationController().Ok(operation);
            }
            technology.Operations.TryRefresh(true);
            Assert.Equal(new[] { "1 Mycie", "2 Gotowanie" }, Rows<TechnologyOperationListItemVM>(technology.Operations.Items, x => x.Lp + " " + x.Name));
            Assert.Equal(UICommandStatus.Available, operations.CanMoveUp(technology.Operations));

            // TechnologyOperationsController.Delete: the selected operation, after the user confirms
            technology.Operations.IsMultipleSelectMode = true;
            // With multiple selection on, the first row (Mycie) is selected. Delete acts on the
            // selection once the platform confirms.
            technology.Operations.SelectedItems.Add(((IList)technology.Operations.Items)[0]);
            await operations.Delete();
            technology.Operations.TryRefresh(true);
            Assert.Equal(new[] { "Gotowanie" }, Rows<TechnologyOperationListItemVM>(technology.Operations.Items, x => x.Name));
            // Only one operation is left, so moving it down is hidden rather than disabled.
            Assert.Equal(UICommandStatus.UnavailableHidden, operations.CanMoveDown(technology.Operations));
        }

        [Fact]
        public async Task TechnologiesList_ShowsTheNameOfEachTechnologysProduct()
        {
            var page = await OpenWindow<TechnologiesPageVM>("Technologies");
            Assert.Equal(new[] { "Sok jabłkowy 1 l" }, Rows<TechnologyListItemVM>(page.Items.Items, x => x.ProductName));
        }

        [Fact]
        public async Task DeletedOperation_LeavesTheOperationsList()
        {
            // TechnologyOperationsController.Delete on the example's technology, the user confirming: the list shows the rest
            var technology = await VendoAsyncClassFactory.CreateEntityVM<TechnologyVM, Technology>(await AllarenUnitOfWork.Instance.GetRepository<ITechnologyRepository>().Get(1));
            technology.Operations.TryRefresh(true);
            technology.Operations.IsMultipleSelectMode = true;
            technology.Operations.SelectedItems.Add(((IList)technology.Operations.Items)[0]);
            await new TechnologyOperationsController { VM = technology.Operations }.Delete();
            // No TryRefresh is called after Delete here, so the rows read are the ones the list
            // holds once Delete returns.
            Assert.Equal(new[] { "Tłoczenie", "Pasteryzacja" }, Rows<TechnologyOperationListItemVM>(technology.Operations.Items, x => x.Name));
        }

        [Fact]
        public async Task OperationsPageOfANewTechnology_ListsNoOperations()
        {
            // a technology not saved yet has no Id: its operations page loads empty
            var technology = await VendoAsyncClassFactory.CreateEntityVM<TechnologyVM, Technology>(new Technology());
            technology.Operations.TryRefresh(true);
            Assert.Empty(Rows<TechnologyOperationListItemVM>(technology.Operations.Items, x => x.Name));
        }

        [Fact]
        public async Task ProductInspectionCard_ShowsItsOperationsSerialNumbersMovesAndDispositions_AndSavesAnOperation()
        {
            var page = await OpenWindow<ProductInspectionCardsPageVM>("ProductInspectionCards");
            Assert.Equal(new[] { "KKW/1/2024" }, Rows<ProductInspectionCardItemVM>(page.Items.Items, x => x.Number));

            // the card as the list's Enter opens it: its item's model read by the repository, shown in ProductInspectionCardVM
            var listItem = ((IList)page.Items.Items).Cast<ProductInspectionCardItemVM>().Single();
            // GetModel reads the full card record behind the list row, and the card view model is
            // built over it.
            var card = await VendoAsyncClassFactory.CreateEntityVM<ProductInspectionCardVM, ProductInspectionCard>(await listItem.Model.GetModel());
            Assert.Equal("KKW nr KKW/1/2024", card.ToString());
            // The product field holds the article id 2, which the lookup test below shows as
            // SOK-JAB-1.
            Assert.Equal(2, card.General1.Product);
            Assert.Equal(new[] { "1 Mycie owoców KKW/1/2024", "2 Tłoczenie KKW/1/2024" }, Rows<PICOperationItemVM>(card.OperationsListVM.Items, x => x.Lp + " " + x.DisplayName + " " + x.CardNumber));
            Assert.Equal(new[] { "SN-0001", "SN-0002" }, Rows<PICSerialNumberItemVM>(card.SerialNumbers.Items, x => x.SerialNumber));
            Assert.Equal(new[] { "WODA-05" }, Rows<PICMaterialMoveItemVM>(card.Outgoings.Items, x => x.ComponentCode));
            Assert.Empty(Rows<PICMaterialMoveItemVM>(card.Incomes.Items, x => x.ComponentCode));
            // With the ":0" format the quantities print without decimals, here 20, 8 and 12.
            Assert.Equal(new[] { "WODA-05 Woda mineralna 0,5 l MAG 20 8 12" }, Rows<PICDispositionItemVM>(card.Dispositions.Items,
                x => $"{x.ProductCode} {x.ProductName} {x.WarehouseCode} {x.Qty:0} {x.QtyMoved:0} {x.QtyLeft:0}"));

            // an operation of the card in its window, saved by PICOperationController.Save
            var operationModel = await AllarenUnitOfWork.Instance.GetRepository<IPICOperationRepository>().Get(((PICOperationItemVM)((IList)card.OperationsListVM.Items)[1]).Id);
            var operation = await VendoAsyncClassFactory.CreateEntityVM<ProductInspectionCardOperationVM, PICOperation>(operationModel);
            operation.General.Basic.Nazwa = "Tłoczenie na zimno";
            Assert.IsType<UIWindowCloseRequest>(await new PICOperationController { VM = operation }.Save());
            // List(1) reads card 1's operations from the database, so the new name proves the save
            // was stored.
            Assert.Equal(new[] { "Mycie owoców", "Tłoczenie na zimno" }, AllarenUnitOfWork.Instance.GetRepository<IPICOperationRepository>().List(1).Select(x => x.Name));
        }

        // The card's operations list, loaded again after an operation is saved (as its Enter refreshes it), shows the saved operation.
        [Fact]
        public async Task ProductInspectionCardOperations_LoadedAgainAfterAnOperationIsSaved_ShowIt()
        {
            // The list is built for card 1, and its Items is cast to ReportSource so it can be
            // refreshed. The same object is read before and after the save.
            var items = (ReportSource<PICOperationItemModel, PICOperationItemVM>)new PICOperationsListVM(() => 1).Items;
            var operation = await VendoAsyncClassFactory.CreateEntityVM<ProductInspectionCardOperationVM, PICOperation>(
                await AllarenUnitOfWork.Instance.GetRepository<IPICOperationRepository>().Get(((PICOperationItemVM)((IList)items)[1]).Id));
            operation.General.Basic.Nazwa = "Tłoczenie na zimno";
            await new PICOperationController { VM = operation }.Save();

            // This reloads the rows after the save, so the assertion sees the stored name rather
            // than the rows loaded at first.
            items.Refresh();

            Assert.Equal(new[] { "Mycie owoców", "Tłoczenie na zimno" }, Rows<PICOperationItemVM>(items, x => x.DisplayName));
        }

        // The operations list given a card through SetParameters (then initialized) shows that card's operations only;
        // given no card (the operations page), it shows the operations of all cards.
        [Fact]
        public async Task OperationsList_GivenACardByItsParameters_ShowsOnlyThatCardsOperations()
        {
            // Operation 3 belongs to card 2, so a list filtered to card 1 must leave it out.
            await AllarenUnitOfWork.Instance.GetRepository<IPICOperationRepository>().Upsert(new PICOperation { Id = 3, CardId = 2, Lp = 1, Name = "Rozlew" });

            var ofCard = await VendoAsyncClassFactory.Create<PICOperationsListVM>(a => a.SetParameters(() => 1));
            // The cast makes the lambda return a null int?, meaning no card.
            var ofAll = await VendoAsyncClassFactory.Create<PICOperationsListVM>(a => a.SetParameters(() => (int?)null));

            Assert.Equal(new[] { "Mycie owoców", "Tłoczenie" }, Rows<PICOperationItemVM>(ofCard.Items, x => x.DisplayName));
            Assert.Equal(new[] { "Mycie owoców", "Tłoczenie", "Rozlew" }, Rows<PICOperationItemVM>(ofAll.Items, x => x.DisplayName));
        }

        // The production order positions' query asks for the orders selected in the filter (when no order is given).
        [Fact]
        public void OrderPositionsQuery_AsksForTheOrdersSelectedInTheFilter()
        {
            var filter = new ProductionOrderPositionsFilter { OrdersIds = new List<int> { 2, 5 } };

            // With no order given as the first argument, ZleceniaID carries the filter's ids, here
            // 2 and 5. An empty filter gives null.
            Assert.Equal(new[] { 2, 5 }, ProductionOrderPositionsQueryBuilder.GetListQuery(null, null, filter, null).ZleceniaID);
            Assert.Null(ProductionOrderPositionsQueryBuilder.GetListQuery(null, null, new ProductionOrderPositionsFilter(), null).ZleceniaID);
        }

        // The card's order and product fields show the records by their lookups (VendoUIListLookup): the order's number the card
        // holds and the article's code (the offline article repository is a display repository), not "Obiekt nieudostępniony".
        [Fact]
        public async Task ProductInspectionCard_ShowsItsOrderAndProduct()
        {
            var card = await VendoAsyncClassFactory.CreateEntityVM<ProductInspectionCardVM, ProductInspectionCard>(await AllarenUnitOfWork.Instance.GetRepository<IProductInspectionCardRepository>().Get(1));
            // This helper takes the single VendoUIListLookup attribute on the named property and
            // looks the key up through its item lookup. It returns the text of the one result.
            string Shown(string property, object key) => typeof(ProductInspectionCardGeneral).GetProperty(property)
                .GetCustomAttributes(typeof(global::Allaren.UI.Attributes.VendoUIListLookupAttribute), true).Cast<global::Allaren.UI.Attributes.VendoUIListLookupAttribute>().Single()
                .GetItemLookup().Lookup(new[] { key }).Single().ToString();

            // The card's order key and its product key 2 are shown as the order number and the
            // article code.
            Assert.Equal(new[] { "ZLP/1/2024", "SOK-JAB-1" }, new[] { Shown(nameof(ProductInspectionCardGeneral.Order), card.General1.Order), Shown(nameof(ProductInspectionCardGeneral.Product), card.General1.Product) });
        }

        [Fact]
        public async Task TechnologyOfTheExample_HasItsCooperantsWorkstationsAndMaterialsOfEachKind_AndTheListFiltersAndSearches()
        {
            var cooperants = AllarenUnitOfWork.Instance.GetRepository<ITechnologyCooperantRepository>().GetList(1);
            var materials = AllarenUnitOfWork.Instance.GetRepository<ITechnologyOperationMaterialRepository>();
            var technologies = AllarenUnitOfWork.Instance.GetRepository<ITechnologyRepository>();
            // An inactive technology for product 2 whose name contains "receptura" gives the
            // filter and the search something to exclude or find.
            await technologies.Upsert(new Technology { Code = "TECH-OLD", Name = "Stara receptura", ProductId = 2, Active = false });

            Assert.Equal(new[] { "Hurtownia Alfa Sp. z o.o.: Pasteryzacja" }, cooperants.Select(x => x.KooperantNazwa + ": " + x.OperacjaNazwa));
            Assert.Equal(new[] { "1 Mycie owoców MYJ-1", "2 Tłoczenie PRASA-1" }, AllarenUnitOfWork.Instance.GetRepository<IWorkstationRepository>().List(new WorkstationListArgs(1)).Select(x => $"{x.OperacjaLp} {x.OperacjaNazwa} {x.Code}"));
            // Each material kind is read for technology 1: one outgoing material, one incoming
            // product and no tools.
            Assert.Equal(new[] { "Tłoczenie WODA-05 0.2 MAG" }, materials.GetList(MaterialowkaRodzaj.Rozchod, 1).Select(x => $"{x.OperationName} {x.ProductCode} {x.Quantity} {x.WarehouseCode}"));
            Assert.Equal(new[] { "SOK-JAB-1" }, materials.GetList(MaterialowkaRodzaj.Przychod, 1).Select(x => x.ProductCode));
            Assert.Empty(materials.GetList(MaterialowkaRodzaj.Narzedzie, 1));
            // With no filter and no search text, both technologies come back, ordered by code.
            Assert.Equal(new[] { "TECH-OLD", "TECH-SOK" }, technologies.List(null, null).Select(x => x.Code));
            // ProductId 2 matches both technologies, so it is Active = true that drops TECH-OLD.
            Assert.Equal(new[] { "TECH-SOK:SOK-JAB-1:MAG" }, technologies.List(new TechnologyFilter { ProductId = 2, Active = true }, null).Select(x => $"{x.Code}:{x.ProductCode}:{x.WarehouseCode}"));
            // The search text appears only in TECH-OLD's name.
            Assert.Equal(new[] { "TECH-OLD" }, technologies.List(null, "receptura").Select(x => x.Code));
        }

        [Fact]
        public async Task NewRecords_GetTemporaryNegativeIds_AndAnOperationGoesToTheEndOfItsTechnology()
        {
            var repository = AllarenUnitOfWork.Instance.GetRepository<ITechnologyOperationRepository>();
            // The operation has no Id and no Lp, so the repository must assign both.
            var operation = new TechnologyOperation { TechnologiaID = 1, Nazwa = "Rozlew", TypOperacji = KKWNodType.Normal };

            await repository.Upsert(operation);

            // Until it is synced, the new record carries a negative temporary Id, which IsInVendo
            // reports as not yet known to the server.
            Assert.True(operation.Id < 0 && !operation.IsInVendo());
            // Technology 1 already has three operations, so the new one is appended with Lp 4.
            Assert.Equal(4, operation.Lp);
            Assert.Equal(new[] { "Mycie owoców", "Tłoczenie", "Pasteryzacja", "Rozlew" }, repository.GetList(1).Select(x => x.Nazwa));
            // The first Delete removes the record and returns true. The second finds nothing and
            // returns false.
            Assert.True(await repository.Delete(operation.Id.Value));
            Assert.False(await repository.Delete(operation.Id.Value));
        }

        [Fact]
        public async Task AnOperationEditedInItsDialog_IsSavedByApply_AndTheDialogStaysOpen()
        {
            var repository = AllarenUnitOfWork.Instance.GetRepository<ITechnologyOperationRepository>();
            var operation = await VendoAsyncClassFactory.CreateEntityVM<TechnologyOperationVM, TechnologyOperation>(await repository.Get(2));

            operation.General.Basic.Name = "Tłoczenie na zimno";
            // Apply saves without asking to close, so it returns null rather than a close request.
            var result = await new TechnologyOperationController().Apply(operation);

            Assert.Null(result);
            // One save raises SavedVersion to 1.
            Assert.Equal(1, operation.SavedVersion);
            Assert.Equal("Tłoczenie na zimno", repository.GetList(1).Single(x => x.Lp == 2).Nazwa);
        }

        [Fact]
        public async Task TheRecordsPagesOfFields_ResolveIntoTheirViews_WithTheirDictionaries()
        {
            // The platform from the UI tests resolves a field page into its model and view model
            // without any real screen.
            var platform = new global::TalteZa.Tests.UI.OlderApiTests.TestPlatform();
            var technology = await VendoAsyncClassFactory.CreateEntityVM<TechnologyVM, Technology>(await AllarenUnitOfWork.Instance.GetRepository<ITechnologyRepository>().Get(1));
            var operation = await VendoAsyncClassFactory.CreateEntityVM<TechnologyOperationVM, TechnologyOperation>(await AllarenUnitOfWork.Instance.GetRepository<ITechnologyOperationRepository>().Get(1));
            var card = await VendoAsyncClassFactory.CreateEntityVM<ProductInspectionCardVM, ProductInspectionCard>(await AllarenUnitOfWork.Instance.GetRepository<IProductInspectionCardRepository>().Get(1));

            Assert.All(new object[] { technology.General.Basic, operation.General.Basic, card.General1 }, x =>
            {
                var model = platform.ResolveModel(x);
                platform.ResolveViewModel(model);
                // Each page must resolve to more than five UIProperty elements.
                Assert.True(model.ViewElements.OfType<UIProperty>().Count() > 5);
            });
        }

        [Fact]
        public async Task EnterOnAListRow_FindsTheRecordThroughItsRepository_WhenNoLoaderIsRegistered()
        {
            // LoadAsync is private and static, so it is found with NonPublic | Static and invoked
            // with a null target and the arguments (record type, id).
            var show = typeof(global::Allaren.UI.EntityUI.VendoEntityUIManager).GetMethod("LoadAsync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);

            var technology = await (Task<object>)show.Invoke(null, new object[] { typeof(Technology), 1 });
            var card = await (Task<object>)show.Invoke(null, new object[] { typeof(ProductInspectionCard), 1 });

            Assert.Equal("TECH-SOK", ((Technology)technology).Code);
            Assert.Equal("KKW/1/2024", ((ProductInspectionCard)card).Number);
            // A list item type is not a record type, so the awaited task is expected to fault with
            // NotSupportedException.
            await Assert.ThrowsAsync<NotSupportedException>(() => (Task<object>)show.Invoke(null, new object[] { typeof(TechnologyListItem), 1 }));
        }
    }
}
