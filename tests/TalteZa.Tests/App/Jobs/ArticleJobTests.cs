using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using Allaren.Framework;
using Allaren.UI.ViewModels;
using FenraNix.UI;
using TalteZa.Device;
using TalteZa.Entities;
using TalteZa.Modules.Articles.Controllers;
using TalteZa.Modules.Articles.ViewModels;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Media;
using TalteZa.Modules.Media.Logic;
using TalteZa.Tests.Events;
using TalteZa.Tests.XamForms;
using TalteZa.UI.ViewModels;
using Xunit;

namespace TalteZa.Tests.App.Jobs
{
    // Articles on the example profile: the article list's rows show their EANs (the example's settings show them); its Enter on an article opens its card (CardManager), whose Prices
    // and States tabs list the article's price groups and its stocks per warehouse, its Pliki tab the files added there.
    [Collection(nameof(XamFormsTestHost))]
    public class ArticleJobTests : IDisposable
    {
        private readonly ExampleProfile m_profile = new ExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void ArticleCard_OpenedFromTheList_ListsItsPricesAndStocks()
        {
            var (card, ean) = JobHost.Run(async () =>
            {
                var list = new ArticlesPageVM().Articles;
                var row = ((IEnumerable)list.Items).Cast<ArticlesItemVM>().Single(x => x.Id == 4);
                list.FocusedItem = row;
                list.Enter();
                return (await JobHost.Shown<ArticleVM>(), row.EAN);
            });

            var prices = ((IEnumerable)card.Prices.Items).Cast<ArticlePricesItemVM>().Select(x => x.Code + " " + x.NetPriceCurrency + " " + x.GrossPriceCurrency);
            var stocks = ((IEnumerable)card.States.Items).Cast<ArticleStatesItemVM>().Select(x => x.Code + " " + x.QuantityRealUnit + " " + x.QuantityTraderUnit);

            Assert.Equal("KAWA-1KG", card.Model.Code);
            Assert.Equal(card.Model.Ean, ean); // the list's EAN column, as the card has it
            Assert.True(card.PricesCanRead);
            Assert.Equal(new[] { "Detaliczna 69.90 PLN 85.98 PLN", "Hurtowa 60.00 PLN 73.80 PLN", "Specjalna 14.00 EUR 17.22 EUR" }, prices);
            Assert.Equal(new[] { "Magazyn główny 12.5 kg 10 kg" }, stocks);
        }

        // Add on the card's Pliki tab, a file picked: the file is listed on the tab, also once the card is opened again.
        [Fact]
        public void File_AddedOnTheFilesTab_IsListedThere()
        {
            var files = JobHost.Run(() => FilesAddedOnTheFilesTab(async () => { CardManager.ShowCard<Article>(3); return await JobHost.Shown<ArticleVM>(); }));

            Assert.EndsWith("notatka.txt", Assert.Single(files));
        }

        // the names the Pliki tab of the card that open shows lists once a picked file is added there and the card opened again
        internal static async Task<string[]> FilesAddedOnTheFilesTab(Func<Task<ArticleVM>> open)
        {
            VendoDependencyManager.Register<IPhotoService>(new EventFilesExampleTests.PickedFile());
            try
            {
                var card = await open();
                card.GroupTabsActiveTab = nameof(ArticleVM.GroupAttachmentsAndFiles);
                await UIManager.ExecuteAsync(card, UICommand.Link(nameof(ArticleController.Add)));
                var source = await JobHost.Shown<EnumDictionaryVM>();
                source.FocusedItem = ((IEnumerable)source.Items).Cast<DisplayVM>().Single(x => Equals(x.Key, MediaOperationTypes.SelectFile));
                await JobHost.Ok(source);
                await JobHost.Until(() => card.AttachmentsAndObjectFiles.Count > 0);
                await JobHost.Close(card);
                var reopened = await open();
                var names = ((IEnumerable)reopened.AttachmentsAndObjectFiles.Items).Cast<AttachmentsAndObjectFilesVM.AttachmentOrObjectFileItemVM>().Select(x => x.Name).ToArray();
                await JobHost.Close(reopened);
                return names;
            }
            finally
            {
                VendoDependencyManager.Register<IPhotoService>(null);
            }
        }
    }
}
