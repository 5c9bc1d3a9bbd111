using System;
using System.Linq;
using System.Threading.Tasks;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Modules.Production.Technologies.Data.Entities;
using Allaren.Modules.Production.Technologies.Data.Repositories;
using Allaren.Modules.Production.Technologies.UI.ViewModels;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xamarin.Forms;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    // An Allaren record's card (RecordVM) on the Forms platform, as the list's Enter shows it: its [RecordPage] properties are
    // its tabs, in their order, and a tab's page is made when it is shown (the card opened empty before).
    [Collection(nameof(XamFormsTestHost))]
    public class RecordCardTests : IDisposable
    {
        private readonly AllarenExampleProfile m_profile = new AllarenExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void TechnologyCard_ShowsItsPagesAsTabs_AndATabShowsItsPage()
        {
            var (tabs, operations) = JobHost.Run(async () =>
            {
                var card = await VendoAsyncClassFactory.CreateEntityVM<TechnologyVM, Technology>(await AllarenUnitOfWork.Instance.GetRepository<ITechnologyRepository>().Get(1));
                _ = global::Allaren.UI.AllarenUIManager.ShowDialogAsync(card);
                var page = await XamFormsTestHost.WaitFor(() => Application.Current.MainPage?.Navigation.ModalStack.Concat(new[] { Application.Current.MainPage })
                    .SelectMany(x => XamFormsTestHost.Descendants(x).Prepend(x)).OfType<TabbedPage>().FirstOrDefault(x => x.Children.Count > 1));
                page.CurrentPage = page.Children[1];
                var list = await XamFormsTestHost.WaitFor(() => XamFormsTestHost.Descendants(page.Children[1]).OfType<ListView>().FirstOrDefault(x => x.ItemsSource?.Cast<object>().Any() == true));
                await JobHost.Close(card);
                return (page.Children.Select(x => x.Title).ToArray(), list.ItemsSource.Cast<TechnologyOperationListItemVM>().Select(x => x.Name).ToArray());
            });

            Assert.Equal(new[] { "Karta technologii", "Operacje", "Stanowiska", "Przychody", "Rozchody", "Narzędzia", "Kooperanci" }, tabs);
            Assert.Equal(new[] { "Mycie owoców", "Tłoczenie", "Pasteryzacja" }, operations);
        }

        // A record given by its data type and id (the scheduler's item, a document's related object, a link) opens the card of the
        // entity class whose records are of that type (nothing registered the classes, so it said "not supported" before).
        [Fact]
        public void AnEventGivenByItsDataTypeAndId_OpensInItsCard()
        {
            var card = JobHost.Run(async () =>
            {
                _ = global::Allaren.UI.EntityUI.VendoEntityUIManager.ShowAsync(global::Allaren.API.DTO.TypDanychRekordu.Zdarzenie, 1);
                var shown = await JobHost.Shown<global::Allaren.Framework.IEntityViewModel<TalteZa.Entities.Event>>();
                await JobHost.Close(shown);
                return shown;
            });

            Assert.Equal(1, card.Model.Id);
        }
    }
}
