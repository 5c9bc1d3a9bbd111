/*
 * Resolves small view models through the shared TestPlatform into a UIModel and checks its
 * properties, groups, labels, access rules, lookups and commands. Two tests go on to build the
 * window's visual model from that UIModel. PersonVM carries most cases: group markers, layout
 * numbers, a CanWrite member, a dictionary and a lookup, an unmarked property and a command.
 * ReadOnlyVM, PartyVM and two of the app's list-item view models cover read-only classes, access
 * that depends on a value, and list-row columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.Controls;
using FenraNix.UI.Design;
using FenraNix.UI.Design.Controls;
using FenraNix.UI.Design.Models;
using FenraNix.UI.Design.ViewModels;
using Xunit;

namespace TalteZa.Tests.UI
{
    /// <summary>
    /// The dynamic view builder's first two stages: a view model's attributes resolve to a UIModel (UIModelResolver),
    /// and the UIModel to the tree of visual models (UIViewModelResolver).
    /// </summary>
    public class ViewBuilderTests
    {
        #region View models

        public class Country
        {
            public int Id { get; set; }
            public string Name { get; set; }
        }

        public class CountryLookup : IItemLookup
        {
            public IList<object> Lookup(IList<object> keys) => keys.Select(x => (object)new Country { Id = (int)x, Name = "C" + x }).ToList();
        }

        public class PersonVM
        {
            /// <summary>
            /// A nameless UIGroup on a string property declares a group, and these markers aren't
            /// listed as properties. UILayout 1 and 2 put General before Address in the visual
            /// model.
            /// </summary>
            [UIGroup, UILayout(1)]
            public string General => "General";
            [UIGroup, UILayout(2)]
            public string Address => "Address";

            /// <summary>
            /// Layout 20 against FirstName's 10 and Code's 30. The group's Children keep
            /// declaration order (LastName, FirstName, Code), while the visual grid's rows follow
            /// the layout numbers (FirstName, LastName, Code).
            /// </summary>
            [UIGroup("General"), UILayout(20), UIString, UILabel(Text = "Surname")]
            public string LastName { get; set; }
            [UIGroup("General"), UILayout(10), UIString, DisplayName("First name")]
            public string FirstName { get; set; }
            /// <summary>
            /// ReadOnly(true) resolves to write access UIElementAccess.Never.
            /// </summary>
            [UIGroup("General"), UILayout(30), UIString, ReadOnly(true)]
            public string Code { get; set; }

            [UIGroup("Address"), UILayout(40), UIString]
            public string City { get; set; }
            /// <summary>
            /// Becomes City's write access, matched by name: false while FirstName is null or
            /// empty, true once it has text.
            /// </summary>
            public bool CityCanWrite => !string.IsNullOrEmpty(FirstName);

            /// <summary>
            /// The three names become DataSourceMember (Countries), ValueMember (Id) and
            /// DisplayMember (Name) of a DictionaryControlSettings.
            /// </summary>
            [UIGroup("Address"), UILayout(50), UIDictionary(nameof(Countries), nameof(Country.Id), nameof(Country.Name))]
            public int CountryId { get; set; }
            public IList<Country> Countries { get; } = new[] { new Country { Id = 1, Name = "PL" } };

            /// <summary>
            /// A lookup given by type resolves to LookupControlSettings holding a CountryLookup
            /// instance.
            /// </summary>
            [UIGroup("Address"), UILayout(60), UILookup(typeof(CountryLookup))]
            public int BirthCountryId { get; set; }

            /// <summary>
            /// No UI attribute, so it is left out of the six resolved property names.
            /// </summary>
            public string NotShown { get; set; }

            /// <summary>
            /// The only command: its name, Save, comes from the method and its caption from
            /// DisplayName. It also becomes the window menu's single button.
            /// </summary>
            [UICommand, DisplayName("Save person")]
            public void Save() { }
            public bool CanSave() => LastName != null;
        }

        /// <summary>
        /// The class-level attribute makes both controls, the string one and the numeric one,
        /// TextControlSettings with IsReadOnlyEditor set.
        /// </summary>
        [UIReadOnly(true)]
        public class ReadOnlyVM
        {
            [UIString] public string Name { get; set; }
            [UINumeric] public decimal Amount { get; set; }
        }

        public enum PartyKind { Company, Person }

        public class PartyVM
        {
            public PartyKind Kind { get; set; }

            [UIGroup, UILayout(1)]
            public string Identity => "Identity";

            /// <summary>
            /// TaxId is shown for Company and PersonalId for Person, so the Identity group holds a
            /// visible member for either value and must be readable for both.
            /// </summary>
            [UIGroup("Identity"), UILayout(10), UIString, UIAccess(nameof(Kind), PartyKind.Company)]
            public string TaxId { get; set; }
            [UIGroup("Identity"), UILayout(20), UIString, UIAccess(nameof(Kind), PartyKind.Person)]
            public string PersonalId { get; set; }
        }

        #endregion
        #region Platform

        /// <summary>
        /// Resolve uses default settings, so ListItem stays off unless a test passes settings of
        /// its own, as ListColumnOnlyProperty does.
        /// </summary>
        private static readonly OlderApiTests.TestPlatform s_platform = new OlderApiTests.TestPlatform();

        private static UIModel Resolve(object viewModel) => s_platform.ResolveModel(viewModel);
        /// <summary>
        /// Single: each name must occur exactly once among the view elements, and a missing or
        /// repeated name throws.
        /// </summary>
        private static UIProperty Property(UIModel model, string name) => model.ViewElements.OfType<UIProperty>().Single(x => x.Name == name);
        private static UIPropertyGroup Group(UIModel model, string name) => model.ViewElements.OfType<UIPropertyGroup>().Single(x => x.Name == name);

        #endregion

        [Fact]
        public void ViewModel_ResolvesToModelOfItsAttributes()
        {
            var model = Resolve(new PersonVM());

            var properties = model.ViewElements.OfType<UIProperty>().Select(x => x.Name).OrderBy(x => x).ToArray();
            // Sorted before comparing, so this checks which names appear, not their order. The
            // group markers, CityCanWrite, Countries and NotShown are absent.
            Assert.Equal(new[] { "BirthCountryId", "City", "Code", "CountryId", "FirstName", "LastName" }, properties);
            Assert.All(model.ViewElements.OfType<UIProperty>(), x => Assert.NotNull(x.Control));
            Assert.IsType<StringControlSettings>(Property(model, "FirstName").Control);
        }

        [Fact]
        public void Properties_AreGroupedByUIGroup()
        {
            var model = Resolve(new PersonVM());
            var general = Group(model, "General");
            var address = Group(model, "Address");

            Assert.Equal(new[] { "LastName", "FirstName", "Code" }, general.Children.Select(x => x.Name));
            Assert.Equal(new[] { "City", "CountryId", "BirthCountryId" }, address.Children.Select(x => x.Name));
            Assert.Same(general, Property(model, "FirstName").ParentGroup);
            Assert.Equal("General", general.FullName);
            // A top-level group's FullName is its bare name, and the group itself has a control.
            Assert.True(general.HasControl);
        }

        [Fact]
        public void Labels_ComeFromUILabelOrDisplayName()
        {
            var model = Resolve(new PersonVM());

            Assert.Equal("Surname", Property(model, "LastName").Label.Display.Text.ToString());
            Assert.Equal("First name", Property(model, "FirstName").Label.Display.Text.ToString());
        }

        [Fact]
        public void Order_FollowsUILayout_InTheVisualModel()
        {
            var model = Resolve(new PersonVM());
            Assert.Equal(10, Property(model, "FirstName").Layout.Order);
            Assert.Equal(20, Property(model, "LastName").Layout.Order);

            // Second stage: the window's page content is a stack with one group view per group,
            // and each group view holds a grid of labels and data controls.
            var window = s_platform.ResolveViewModel(model);
            var page = Assert.IsType<UIContentPageModel>(window.View);
            var groups = Assert.IsType<UIStackLayoutModel>(page.Content).Children.Cast<UIGroupViewModel>().ToList();
            Assert.Equal(new[] { "General", "Address" }, groups.Select(x => x.Label.Display.Text.ToString()));

            var generalGrid = Assert.IsType<UIGridLayoutModel>(groups[0].Content);
            // Fields are ordered by their grid Row rather than by the list order of the grid's
            // children, so the check reads the rows that layouts 10, 20 and 30 produced.
            var fields = generalGrid.Children.Select(x => x.Content).OfType<UIDataControlModel>().OrderBy(x => generalGrid.Children.First(c => c.Content == x).Row).Select(x => x.Property.Name);
            Assert.Equal(new[] { "FirstName", "LastName", "Code" }, fields);
            var labels = generalGrid.Children.Select(x => x.Content).OfType<UILabelModel>().Select(x => x.Text.Text.ToString()).ToList();
            // The grid's label shows the UILabel text, not the member name LastName.
            Assert.Contains("Surname", labels);
        }

        [Fact]
        public void ReadOnly_FromAttributeRelatedMemberAndModel()
        {
            var model = Resolve(new PersonVM());

            // Same, not Equal: the read-only case resolves to the shared Never instance.
            Assert.Same(UIElementAccess.Never, Property(model, "Code").WriteAccess);
            var cityAccess = Property(model, "City").WriteAccess;
            Assert.Equal("CityCanWrite", cityAccess.Member.Name);
            // A new PersonVM has no FirstName, so City isn't writable; with any FirstName set, it
            // is.
            Assert.False(cityAccess.IsGranted(new PersonVM()));
            Assert.True(cityAccess.IsGranted(new PersonVM { FirstName = "Anna" }));
            // FirstName has neither a read-only attribute nor a CanWrite member, so it gets no
            // write rule at all: null, not a rule that always grants.
            Assert.Null(Property(model, "FirstName").WriteAccess);

            var readOnly = Resolve(new ReadOnlyVM());
            Assert.All(readOnly.ViewElements.OfType<UIProperty>(), x => Assert.True(Assert.IsType<TextControlSettings>(x.Control).IsReadOnlyEditor));
        }

        // A group whose members are shown for different values of one member is shown for each of those values.
        [Fact]
        public void Group_OfMembersShownForDifferentValues_IsShownForEach()
        {
            // The group's read access is checked against one PartyVM per Kind value.
            var access = Group(Resolve(new PartyVM()), "Identity").ReadAccess;

            Assert.True(access.IsGranted(new PartyVM { Kind = PartyKind.Company }));
            Assert.True(access.IsGranted(new PartyVM { Kind = PartyKind.Person }));
        }

        [Fact]
        public void Lookups_ResolveDictionaryAndItemLookup()
        {
            var model = Resolve(new PersonVM());

            var dictionary = Assert.IsType<DictionaryControlSettings>(Property(model, "CountryId").Control);
            Assert.Equal(nameof(PersonVM.Countries), dictionary.DataSourceMember.Name);
            Assert.Equal(nameof(Country.Id), dictionary.ValueMember);
            Assert.Equal(nameof(Country.Name), dictionary.DisplayMember);

            var lookup = Assert.IsType<LookupControlSettings>(Property(model, "BirthCountryId").Control);
            Assert.IsType<CountryLookup>(lookup.ItemLookup);
        }

        [Fact]
        public void Command_ResolvesWithCaptionStatusAndMenu()
        {
            var vm = new PersonVM();
            var model = Resolve(vm);

            var save = Assert.Single(model.MenuElements.OfType<UIElementCommand>());
            Assert.Equal("Save", save.Name);
            Assert.Equal("Save person", save.Command.Caption);

            var window = s_platform.ResolveViewModel(model);
            // Buttons are gathered across all menu sections, and the single one must carry the
            // very command object of the model's element.
            var buttons = window.Menu.Sections.SelectMany(x => x.Items).OfType<UIMenuButtonModel>();
            Assert.Same(save.Command, Assert.Single(buttons).Command);
        }

        // A list item's row takes the properties marked [UIListColumn] alone (the KKW's serial number), but for a Hidden column
        // (a technology's group); a view that is no list item (a page, whose [UIListColumn] members are for its own row
        // elsewhere) leaves them out.
        [Fact]
        public void ListColumnOnlyProperty_IsShownInAListItemsRowOnly()
        {
            // Two of the app's list-item view models, built from entities with one field set, each
            // resolved once as a list item and once as a page.
            var item = new global::Allaren.Modules.Production.ProductInspectionCards.UI.ViewModels.PICSerialNumberItemVM(new global::Allaren.Modules.Production.ProductInspectionCards.Data.Entities.PICSerialNumber { SerialNumber = "SN-0001" });
            var technology = new global::Allaren.Modules.Production.Technologies.UI.ViewModels.TechnologyListItemVM(new global::Allaren.Modules.Production.Technologies.Data.Entities.TechnologyListItem { Name = "T1" });
            // ListItem in the settings switches resolving between a list row and a page.
            bool Shown(object model, string name, bool listItem) => s_platform.ResolveModel(model, new UIViewModelResolverSettings { ListItem = listItem }).ViewElements.OfType<UIProperty>().Any(x => x.Name == name);

            // SerialNumber shows only when resolved as a list item. In list-item mode
            // TechnologyGroupName stays out while Accepted shows.
            Assert.Equal((true, false), (Shown(item, "SerialNumber", true), Shown(item, "SerialNumber", false)));
            Assert.Equal((false, true), (Shown(technology, "TechnologyGroupName", true), Shown(technology, "Accepted", true)));
        }
    }
}
