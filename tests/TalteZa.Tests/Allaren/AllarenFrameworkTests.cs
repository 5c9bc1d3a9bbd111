/*
 * Tests three Allaren framework pieces: a report source that loads through a delegate, identity
 * sets resolved against hand-built users and groups, and JSON round trips of a saved filter. The
 * identity tests install their own Services object in the static AllarenStaticServices.Services
 * and put the previous value back in a finally block, because that static is shared by every test.
 * The xUnit collection attribute keeps these tests from running in parallel with other tests of
 * the same collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Allaren;
using Allaren.Api;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Identity;
using Allaren.Localization;
using Allaren.Security;
using Allaren.Settings;
using Allaren.Text.Json;
using Allaren.Utils;
using FenraNix.UI;
using Newtonsoft.Json;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    // The Allaren half's framework: list sources, permission sets
    // over the platform services (011), and a saved list filter's date range.
    [Collection("AllarenStaticServices")]
    public class AllarenFrameworkTests
    {
        [Fact]
        public void Report_source_loads_once_with_the_search_text_and_again_on_refresh()
        {
            // Records the search text of each load, so the test can count loads and see what each
            // one was given.
            var calls = new List<string>();
            // A null search text keeps all of 1, 2 and 3; any other text keeps only the number
            // whose string equals it. The loader yields before returning, so its result arrives
            // asynchronously.
            var source = new ReportSource<int, string>(async text =>
            {
                calls.Add(text);
                await Task.Yield();
                return (IList<int>)new[] { 1, 2, 3 }.Where(x => text == null || x.ToString() == text).ToList();
            }, x => "#" + x);

            // The source is read right after construction and already holds the first load's
            // items, each mapped through "#" + x.
            Assert.Equal(new[] { "#1", "#2", "#3" }, source.ToArray());
            Assert.Equal(3, source.Count);
            // Enumerating the source and reading Count do not load it again.
            Assert.Single(calls);

            // After Refresh the source has been loaded twice in all, the second time with "2", so
            // setting SearchText and then refreshing adds exactly one load.
            source.SearchText = "2";
            source.Refresh();
            Assert.Equal(new[] { "#2" }, source.ToArray());
            Assert.Equal(new string[] { null, "2" }, calls);
        }

        /// <summary>
        /// A minimal group whose Parents and Children lists the tests fill by hand, always adding
        /// each link in both directions.
        /// </summary>
        private class Group : IUserGroup
        {
            public int Id { get; set; }
            public string FullId => "G" + Id;
            public IdentityType Type => IdentityType.Group;
            public string Code => Name;
            public string Name { get; set; }
            /// <summary>
            /// The explicit IUserGroup.Type is a separate member from the IdentityType Type above
            /// and always answers default.
            /// </summary>
            UserGroupType IUserGroup.Type => default;
            public IList<IUserGroup> Parents { get; } = new List<IUserGroup>();
            public IList<IUserGroup> Children { get; } = new List<IUserGroup>();
            public IList<IUser> Members { get; } = new List<IUser>();
        }

        /// <summary>
        /// A minimal user; Department is its first group, or null when it has none.
        /// </summary>
        private class User : IUser
        {
            public int Id { get; set; }
            public string FullId => "U" + Id;
            public IdentityType Type => IdentityType.User;
            public string Code => Login;
            public string Name => Login;
            public string Login { get; set; }
            public string FirstName => Login;
            public string Surname => Login;
            public bool IsActive { get; set; } = true;
            public IUserGroup Department => Groups.FirstOrDefault();
            public IList<IUserGroup> Groups { get; } = new List<IUserGroup>();
        }

        /// <summary>
        /// One object serves as the platform services, the identity manager, the app context and
        /// the localizer: those three properties return this, and every other service is null.
        /// </summary>
        private class Services : IAllarenServices, IAllarenIdentityManager, IAllarenAppContext, IAllarenStringLocalizer
        {
            public List<User> AllUsers { get; } = new List<User>();
            public List<Group> AllGroups { get; } = new List<Group>();

            public IAllarenAppContext AppContext => this;
            public IAllarenApiService Api => null;
            public IAllarenDbManager DbManager => null;
            public IAllarenIdentityManager IdentityManager => this;
            public IAllarenConfigManager ConfigManager => null;
            public IAllarenSettingsManager SettingsManager => null;
            public IAllarenPermissionManager PermissionManager => null;
            public IAllarenStringLocalizer StringLocalizer => this;
            public IAllarenDataHelper DataHelper => null;
            public IAllarenCryptographyManager CryptographyManager => null;
            public IAllarenJsonSerializer JsonSerializer => null;

            /// <summary>
            /// The first user in AllUsers is the current user; UserId falls back to 0 when the list
            /// is empty.
            /// </summary>
            public IUser CurrentUser => AllUsers.FirstOrDefault();
            /// <summary>
            /// Each of these builds a new list from the backing lists on every read, so users or
            /// groups added later are seen.
            /// </summary>
            public IList<IUser> Users => AllUsers.Cast<IUser>().ToList();
            public IList<IUser> ActiveUsers => AllUsers.Where(x => x.IsActive).Cast<IUser>().ToList();
            public IList<IUserGroup> Groups => AllGroups.Cast<IUserGroup>().ToList();
            public IUser GetUser(int userId) => AllUsers.FirstOrDefault(x => x.Id == userId);
            public IUserGroup GetGroup(int groupId) => AllGroups.FirstOrDefault(x => x.Id == groupId);

            public bool IsServiceMode => false;
            public bool IsDeveloperMode => false;
            public int CompanyId => 1;
            public int UserId => CurrentUser?.Id ?? 0;
            public IUser User => CurrentUser;
            public int? ClientId => null;

            /// <summary>
            /// The localizer returns the name as is, or formatted with string.Format when arguments
            /// are given.
            /// </summary>
            public LocalizedString this[string name] => new LocalizedString(name);
            public LocalizedString this[string name, params object[] arguments] => new LocalizedString(string.Format(name, arguments));
        }

        [Fact]
        public void Permission_sets_answer_through_the_platform_services()
        {
            // Setup: foremen is a subgroup of production and anna belongs to foremen. Jan is in no
            // group, and piotr is inactive and in none.
            var services = new Services();
            var production = new Group { Id = 7, Name = "Produkcja" };
            var foremen = new Group { Id = 8, Name = "Mistrzowie" };
            production.Children.Add(foremen);
            foremen.Parents.Add(production);
            var anna = new User { Id = 1, Login = "anna" };
            var jan = new User { Id = 2, Login = "jan" };
            var piotr = new User { Id = 3, Login = "piotr", IsActive = false };
            anna.Groups.Add(foremen);
            foremen.Members.Add(anna);
            services.AllUsers.AddRange(new[] { anna, jan, piotr });
            services.AllGroups.AddRange(new[] { production, foremen });

            var previous = AllarenStaticServices.Services;
            AllarenStaticServices.Services = services;
            try
            {
                // The set names the production group and piotr directly. It is built while the
                // fake services are installed, so its lookups read them.
                var builder = new IdentitySetBuilder();
                builder.SetGroup(production.Id, true);
                builder.SetUser(piotr.Id, true);
                var set = builder.Create();

                // Anna counts only through her group's parent, so she is in the set but not
                // directly. Jan is not in it, and piotr is, directly.
                Assert.True(set.HasUser(anna.Id));                     // through a subgroup of the group
                Assert.False(set.HasUser(anna.Id, directOnly: true));
                Assert.False(set.HasUser(jan.Id));
                Assert.True(set.HasUser(piotr.Id, directOnly: true));
                // Only anna is listed: piotr is in the set but inactive, and jan is not in the
                // set.
                Assert.Equal(new[] { anna.Id }, set.ActiveUsersIds.OrderBy(x => x));
                // All contains any user and Empty contains none.
                Assert.True(IdentitySet.All.HasUser(jan.Id) && !IdentitySet.Empty.HasUser(jan.Id));
            }
            finally
            {
                // Restoring the previous services keeps later tests of the collection from seeing
                // these fake users.
                AllarenStaticServices.Services = previous;
            }
        }

        [Fact]
        public void Permission_set_of_a_group_includes_the_groups_nested_below_it_and_finds_itself_as_a_key()
        {
            var services = new Services();
            var production = new Group { Id = 7, Name = "Produkcja" };
            var foremen = new Group { Id = 8, Name = "Mistrzowie" };
            var shift = new Group { Id = 9, Name = "Zmiana" };
            production.Children.Add(foremen);
            foremen.Parents.Add(production);
            foremen.Children.Add(shift);
            shift.Parents.Add(foremen);
            services.AllGroups.AddRange(new[] { production, foremen, shift });

            var previous = AllarenStaticServices.Services;
            AllarenStaticServices.Services = services;
            try
            {
                // A set from production alone reaches shift two levels down, through foremen.
                var set = IdentitySet.FromGroups(production.Id);

                Assert.True(set.HasGroup(shift.Id));                   // two levels below the group
                Assert.False(set.HasGroup(shift.Id, directOnly: true));
                // Inclusion goes only downward: a set of the lower group does not contain its
                // ancestor.
                Assert.False(IdentitySet.FromGroups(shift.Id).HasGroup(production.Id));
                // Sets made from the same user ids in different orders are equal, so one is found
                // among keys that hold the other.
                Assert.Contains(IdentitySet.FromUsers(2, 1), new HashSet<IdentitySet> { IdentitySet.FromUsers(1, 2) });
            }
            finally
            {
                AllarenStaticServices.Services = previous;
            }
        }

        /// <summary>
        /// The converters on these properties are what the round trips below check.
        /// </summary>
        private class SavedFilter
        {
            [JsonConverter(typeof(DateTimeRangeConverter))]
            public DateTimeRange? DateRange { get; set; }

            [JsonConverter(typeof(ObjectToCollectionConverter))]
            public IList<string> Series { get; set; }
        }

        [Fact]
        public void A_saved_filter_keeps_its_date_range_and_reads_a_single_series_as_a_list()
        {
            // Cases: no range, a default range, two relative forms built from a precision and
            // counts, and an absolute range between two dates.
            var ranges = new DateTimeRange?[]
            {
                null,
                new DateTimeRange(),
                new DateTimeRange(DateTimePrecision.Month, -1, 2),
                new DateTimeRange(new DateTime(2026, 1, 5), new DateTime(2026, 2, 1)),
                new DateTimeRange(DateTimePrecision.Day, true, 7, DateTimePrecision.Day),
            };

            // Each case must come back equal through plain JSON, including null.
            foreach (var range in ranges)
            {
                var json = AllarenJsonSerializer.ToString(new SavedFilter { DateRange = range });
                Assert.Equal(range, AllarenJsonSerializer.FromString<SavedFilter>(json).DateRange);
            }

            // The compressed form must keep both the range and a two-item series list.
            var compressed = AllarenJsonSerializer.ToCompressedString(new SavedFilter { DateRange = ranges[2], Series = new[] { "FV", "PA" } });
            var back = AllarenJsonSerializer.FromCompressedString<SavedFilter>(compressed);
            Assert.Equal(ranges[2], back.DateRange);
            Assert.Equal(new[] { "FV", "PA" }, back.Series);

            // Read through Newtonsoft directly, a single string under Series becomes a one-item
            // list, so the converter attribute works without AllarenJsonSerializer.
            Assert.Equal(new[] { "FV" }, JsonConvert.DeserializeObject<SavedFilter>("{\"Series\":\"FV\"}").Series);
        }
    }
}
