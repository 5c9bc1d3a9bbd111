using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Design;
using Rg.Plugins.Popup.Services;
using TalteZa.Tests.XamForms;
using Xamarin.Forms;
using Xunit;

namespace TalteZa.Tests.Designer
{
    // The README's designer example, its lines as written, on the Forms platform as the XamForms tests set it up: the
    // designer's window opens as the app's page, its docked windows as tabs that show the outline and the previews (the view
    // preview: the designed model's view with the model's values), and a property renamed in the settings tab reaches the
    // JSON, C# and view previews.
    [Collection(nameof(XamFormsTestHost))]
    public class DesignerOnFormsTests
    {
        public class CustomerVM
        {
            [UIGroup]
            public string GroupContact => "Contact";
            [UIString, UILayout(10), UIGroup(nameof(GroupContact))]
            public string Name { get; set; }
            public decimal Balance { get; set; }
        }

        [Fact]
        public void ReadmeExample_ShowsOutlineAndPreviews_AndAnEditReachesJsonAndCode()
        {
            var customer = new CustomerVM { Name = "Anna" };
            var tabs = XamFormsTestHost.Current.Run(async () =>
            {
                _ = new Application();
                // README, "The view-model designer (002)":
                var unit = new DesignViewModelUnitBuilder();
                unit.Models.Add(new DesignViewModelBuilder(typeof(CustomerVM), DesignViewModelPropertySource.ModelMember));
                var designer = new ViewModelUnitDesigner(unit, new DesignViewModelSource { Model = customer });
                designer.SaveAction = () => File.WriteAllText("CustomerVM.design.json", DesignViewModelSerializer.UnitToJson(designer.Builder));
                _ = UIManager.ShowWindowAsync(designer);

                return await XamFormsTestHost.WaitFor(() => (Application.Current.MainPage as MasterDetailPage)?.Detail as TabbedPage);
            });

            Assert.Contains("View Model Unit Designer", Texts(tabs.Parent).Concat(new[] { ((Page)tabs.Parent).Title }));
            var outline = Show<ListView>(tabs, "Document Outline");
            var nodes = Rows(outline).Select(x => x.Text).ToList();
            Assert.Equal("CustomerVM", nodes[0]);
            Assert.Equal(new[] { "  Balance", "  GroupContact", "    Name" }, nodes.Skip(1).OrderBy(x => x.Trim()));
            Assert.Equal("    Name", nodes[nodes.IndexOf("  GroupContact") + 1]);   // a group's members under it
            Assert.Contains("\"Name\"", Show<Editor>(tabs, "Json Preview").Text);
            Assert.Contains("string Name", Show<Editor>(tabs, "Code Preview").Text);
            // The view preview shows the designed model's view with the model's values.
            Assert.Equal("Anna", Show<Entry>(tabs, "View Preview").Text);

            // The user taps the property in the outline and renames it in the settings tab.
            XamFormsTestHost.Current.Run(async () =>
            {
                tabs.CurrentPage = tabs.Children.Single(x => x.Title == "Document Outline");
                var rows = Rows(outline);
                var row = rows.Single(x => x.Text == "    Name");
                outline.NotifyRowTapped(rows.IndexOf(row), row);
                await Task.Delay(300);
            });
            Show<Entry>(tabs, "Settings");
            var name = XamFormsTestHost.Descendants(tabs.CurrentPage).SkipWhile(x => (x as Label)?.Text != "Name").OfType<Entry>().First();
            XamFormsTestHost.Current.Run(async () =>
            {
                Assert.Equal("Name", name.Text);
                name.Text = "FullName";
                name.SendCompleted();
                ((IVisualElementController)name).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                await Task.Delay(300);
            });

            Assert.Contains("\"FullName\"", Show<Editor>(tabs, "Json Preview").Text);
            Assert.Contains("FullName", Show<Editor>(tabs, "Code Preview").Text);
            Assert.Equal("Anna", Show<Entry>(tabs, "View Preview").Text);   // the preview follows: the field's label is the new name's
            XamFormsTestHost.Current.Run(() => XamFormsTestHost.WaitFor(() => Texts(tabs.CurrentPage).FirstOrDefault(x => x == "Full Name")));
        }

        public class CustomerTabsVM
        {
            [UIGroup(ActiveGroupProperty = nameof(GroupTabsActiveTab))]
            public string GroupTabs => "Tabs";
            [UIBrowsable(false)]
            public string GroupTabsActiveTab { get; set; }
            [UIGroup(nameof(GroupTabs), true), UILayout(0)]
            public string GroupMain => "Main";
            [UIGroup(nameof(GroupTabs), true), UILayout(1)]
            public string GroupAddress => "Address";
            [UILayout, UIGroup(nameof(GroupMain))]
            public string Name { get; set; }
            [UILayout, UIGroup(nameof(GroupAddress))]
            public string City { get; set; }
        }

        // A model whose view is a page (tabs) is previewed as a button that opens that page over the designer.
        [Fact]
        public void ViewPreviewOfATabbedModel_OpensItsPageOverTheDesigner()
        {
            var tabs = XamFormsTestHost.Current.Run(async () =>
            {
                _ = new Application();
                var unit = new DesignViewModelUnitBuilder();
                unit.Models.Add(new DesignViewModelBuilder(typeof(CustomerTabsVM), DesignViewModelPropertySource.ModelMember));
                _ = UIManager.ShowWindowAsync(new ViewModelUnitDesigner(unit, new DesignViewModelSource { Model = new CustomerTabsVM { Name = "Anna", City = "Gdańsk" } }));
                return await XamFormsTestHost.WaitFor(() => (Application.Current.MainPage as MasterDetailPage)?.Detail as TabbedPage);
            });

            var button = Show<Button>(tabs, "View Preview");
            Assert.Equal("CustomerTabsVM", button.Text);
            var preview = XamFormsTestHost.Current.Run(async () =>
            {
                ((IButtonController)button).SendClicked();
                return await XamFormsTestHost.WaitFor(() => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as TabbedPage);
            });
            Assert.Equal(new[] { "Main", "Address" }, preview.Children.Select(x => x.Title));
            Assert.Equal(new[] { "Anna", "Gdańsk" }, XamFormsTestHost.Descendants(preview).OfType<Entry>().Select(x => x.Text));
        }

        public class PersonVM
        {
            public string Name { get; set; }
            public PersonVM Parent { get; set; }
        }

        // "Add From Model" (the designer's menu) browses the model's members, whose nodes go on without end (Parent.Parent...):
        // the first tap on a member with members opens it, the next one adds it to the model as a property.
        [Fact]
        public void AddFromModel_OpensMembersOneLevelAtATime_AndAddsThePickedOne()
        {
            var tabs = XamFormsTestHost.Current.Run(async () =>
            {
                _ = new Application();
                var unit = new DesignViewModelUnitBuilder();
                unit.Models.Add(new DesignViewModelBuilder(typeof(PersonVM), DesignViewModelPropertySource.ModelMember));
                _ = UIManager.ShowWindowAsync(new ViewModelUnitDesigner(unit, new DesignViewModelSource { Model = new PersonVM { Name = "Anna" } }));
                return await XamFormsTestHost.WaitFor(() => (Application.Current.MainPage as MasterDetailPage)?.Detail as TabbedPage);
            });
            Show<ListView>(tabs, "Document Outline");

            var browser = XamFormsTestHost.Current.Run(async () =>
            {
                XamFormsTestHost.Descendants(tabs.CurrentPage).OfType<ImageButton>().Last().SendClicked();   // the page's menu
                var menu = await XamFormsTestHost.WaitFor(() => PopupNavigation.Instance.PopupStack.LastOrDefault());
                var rows = ((ITemplatedItemsView<Cell>)XamFormsTestHost.Descendants(menu).OfType<ListView>().Single()).TemplatedItems;
                var row = Enumerable.Range(0, rows.Count).SelectMany(g => rows.GetGroup(g)).OfType<ViewCell>().Select(x => x.View).First(x => XamFormsTestHost.Descendants(x).OfType<Label>().Any(l => l.Text == "Add From Model"));
                foreach (var tap in row.GestureRecognizers.OfType<TapGestureRecognizer>())
                    tap.SendTapped(row);
                return await XamFormsTestHost.WaitFor(() => Application.Current.MainPage.Navigation.ModalStack.Select(x => XamFormsTestHost.Descendants(x).OfType<ListView>().FirstOrDefault()).LastOrDefault(x => x != null));
            });
            string[] Tap(string text) => XamFormsTestHost.Current.Run(async () =>
            {
                var rows = Rows(browser);
                var row = rows.Single(x => x.Text == text);
                browser.NotifyRowTapped(rows.IndexOf(row), row);
                await Task.Delay(300);
                return Rows(browser).Select(x => x.Text).ToArray();
            });

            Assert.Equal(new[] { "Name", "Parent" }, Rows(browser).Select(x => x.Text));
            Assert.Equal(new[] { "Name", "Parent", "  Parent.Name", "  Parent.Parent" }, Tap("Parent"));
            Assert.Equal(new[] { "Name", "Parent", "  Parent.Name", "    Parent.Name.Length", "  Parent.Parent" }, Tap("  Parent.Name"));
            Tap("  Parent.Name");
            Assert.Contains("\"Expression\": \"Parent.Name\"", Show<Editor>(tabs, "Json Preview").Text);
            var outline = Show<ListView>(tabs, "Document Outline");   // the added property is the outline's chosen row
            Assert.Same(Rows(outline).Last().BindingContext, XamFormsTestHost.Current.Run(() => XamFormsTestHost.WaitFor(() => outline.SelectedItem)));
        }

        // The tab of that title, as a user opens it: its first view of the kind (its section loads when it is first shown).
        private static T Show<T>(TabbedPage tabs, string title) where T : Element
            => XamFormsTestHost.Current.Run(async () =>
            {
                tabs.CurrentPage = tabs.Children.Single(x => x.Title == title);
                return await XamFormsTestHost.WaitFor(() => XamFormsTestHost.Descendants(tabs.CurrentPage).OfType<T>().FirstOrDefault());
            });

        private static List<TextCell> Rows(ListView list) => ((ITemplatedItemsView<Cell>)list).TemplatedItems.Cast<TextCell>().ToList();

        private static IEnumerable<string> Texts(Element page)
            => XamFormsTestHost.Descendants(page).OfType<Label>().Select(x => x.Text);
    }
}
