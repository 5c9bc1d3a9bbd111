using System.Collections;
using System.Linq;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.UniversalSearch;
using TalteZa.Tests.Allaren;
using TalteZa.Tests.Api;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.App.Home
{
    // The universal search (the menu's Wyszukiwarka) on an online profile: the text typed asks the API's search
    // (Wyszukiwarka/Szukaj), and the list shows what it finds among the stored records, each result with the link its Enter follows.
    [Collection(nameof(XamFormsTestHost))]
    public class UniversalSearchTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        public UniversalSearchTests(ApiServerFixture api) : base(api)
        {
        }

        // A client added online is found by the server's search of its stored records, by its address's city too.
        [Fact]
        public void Search_FindsAClientAddedOnline_ByItsCity_WithTheLinkToItsCard()
        {
            var client = new Client { Code = "ORKA", Name = "Orka Sp. z o.o.", AddressCity = "Gdynia" };
            UnitOfWork.Instance.ClientRepository.Upsert(client);
            var found = JobHost.Run(() =>
            {
                var search = new UniversalSearchVM { SearchFilter = "gdynia" };
                search.TryRefresh(true);
                return System.Threading.Tasks.Task.FromResult(((IEnumerable)search.Items).Cast<UniversalSearchItemVM>().Select(x => (x.Group, x.Title, x.Model.Link)).ToArray());
            });

            Assert.Equal(new[] { ("Klienci", "Orka Sp. z o.o.", $"talteza://crm/clients/show?id={client.Id}") }, found);
        }
    }
}
