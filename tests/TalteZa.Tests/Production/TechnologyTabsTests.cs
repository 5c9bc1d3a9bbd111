using System;
using System.Linq;
using System.Threading.Tasks;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Modules.Production.Technologies.Data.Entities;
using Allaren.Modules.Production.Technologies.Data.Repositories;
using Allaren.Modules.Production.Technologies.UI.ViewModels;
using TalteZa.Tests.Allaren;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xamarin.Forms;
using Xunit;

namespace TalteZa.Tests.Production
{
    // The technology card of the example profile as the user goes through its tabs (an Allaren record's [RecordPage] properties,
    // in their order): Operacje lists its operations, Stanowiska the operations' workstations, Rozchody the materials taken,
    // Kooperanci the operations given out (each tab's list is made when the tab is first shown).
    [Collection(nameof(XamFormsTestHost))]
    public class TechnologyTabsTests : IDisposable
    {
        private readonly AllarenExampleProfile m_profile = new AllarenExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void TechnologyCard_ShowsItsPagesAsTabs_ListingItsOperationsWorkstationsMaterialsAndCooperants()
        {
            var (tabs, operations, workstations, outgoings, cooperants) = JobHost.Run(async () =>
            {
                var card = await VendoAsyncClassFactory.CreateEntityVM<TechnologyVM, Technology>(await AllarenUnitOfWork.Instance.GetRepository<ITechnologyRepository>().Get(1));
                _ = global::Allaren.UI.AllarenUIManager.ShowDialogAsync(card);
                var page = await XamFormsTestHost.WaitFor(() => Application.Current.MainPage?.Navigation.ModalStack.Concat(new[] { Application.Current.MainPage })
                    .SelectMany(x => XamFormsTestHost.Descendants(x).Prepend(x)).OfType<TabbedPage>().FirstOrDefault(x => x.Children.Count > 1));

                async Task<T[]> Rows<T>(string title)
                {
                    var tab = page.Children.Single(x => x.Title == title);
                    page.CurrentPage = tab;
                    var list = await XamFormsTestHost.WaitFor(() => XamFormsTestHost.Descendants(tab).OfType<ListView>().FirstOrDefault(x => x.ItemsSource?.Cast<object>().Any() == true));
                    return list.ItemsSource.Cast<T>().ToArray();
                }

                // the texts that the first row of the shown tab's list shows
                string[] Shown() => XamFormsTestHost.Descendants(((ViewCell)((ITemplatedItemsView<Cell>)XamFormsTestHost.Descendants(page.CurrentPage)
                    .OfType<ListView>().First()).TemplatedItems[0]).View).OfType<Entry>().Select(x => x.Text).ToArray();

                var result = (page.Children.Select(x => x.Title).ToArray(),
                    (await Rows<TechnologyOperationListItemVM>("Operacje")).Select(x => x.Name).ToArray(),
                    (await Rows<WorkstationListItemVM>("Stanowiska")).Select(x => $"{x.OperationName} {x.Code} {x.Efficiency}").ToArray(),
                    (await Rows<TechnologyOperationMaterialItemVM>("Rozchody")).Select(x => x.Model.ProductCode).Concat(Shown()).ToArray(),
                    (await Rows<CooperantItemVM>("Kooperanci")).Select(x => $"{x.CooperantName}: {x.OperationName}").ToArray());
                await JobHost.Close(card);
                return result;
            });

            Assert.Equal(new[] { "Karta technologii", "Operacje", "Stanowiska", "Przychody", "Rozchody", "Narzędzia", "Kooperanci" }, tabs);
            Assert.Equal(new[] { "Mycie owoców", "Tłoczenie", "Pasteryzacja" }, operations);
            Assert.Equal(new[] { "Mycie owoców MYJ-1 200", "Tłoczenie PRASA-1 150" }, workstations);
            Assert.Equal("WODA-05", outgoings[0]);
            Assert.Contains("0.20", outgoings.Skip(1)); // its row shows its quantity, 0.2 (a string shown as a number)
            Assert.Equal(new[] { "Hurtownia Alfa Sp. z o.o.: Pasteryzacja" }, cooperants);
        }
    }
}
