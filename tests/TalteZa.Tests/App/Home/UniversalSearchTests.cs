using System.Collections;
using System.Linq;
using TalteZa.Modules.UniversalSearch;
using TalteZa.Tests.Allaren;
using TalteZa.Tests.Api;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.App.Home
{
    // The universal search (the menu's Wyszukiwarka) on an online profile: the text typed asks the API's search
    // (Wyszukiwarka/Szukaj), and the list shows what it finds, each result with the link its Enter follows.
    [Collection(nameof(XamFormsTestHost))]
    public class UniversalSearchTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        public UniversalSearchTests(ApiServerFixture api) : base(api)
        {
        }

        [Fact]
        public void Search_ListsWhatTheServerFinds_WithTheirLinks()
        {
            var found = JobHost.Run(() =>
            {
                var search = new UniversalSearchVM { SearchFilter = "spotkanie" };
                search.TryRefresh(true);
                return System.Threading.Tasks.Task.FromResult(((IEnumerable)search.Items).Cast<UniversalSearchItemVM>().Select(x => (x.Group, x.Title, x.Model.Link)).ToArray());
            });

            Assert.Equal(new[] { ("Zdarzenia", "Spotkanie handlowe", "talteza://crm/events/show?id=1") }, found);
        }
    }
}
