using System.ComponentModel;
using System.Linq;
using ELMEVEX.App.Windows;
using ELMEVEX.ComponentModel.Composition;
using ELMEVEX.UI.XamForms.App;
using Allaren.Modules.Chat.Logic.VPhone;
using Allaren.Modules.Chat.Logic.VPhone.Identities;
using VPhone.ViewModels.Chat;
using FenraNix.UI.Annotations;
using TalteZa.Tests.XamForms;
using Xamarin.Forms;
using Xunit;

namespace TalteZa.Tests.Chat
{
    // The conversation screen's members are chosen on the phone's list (a long tap starts choosing, a tap adds a row):
    // the list's chosen rows reach the screen's typed SelectedItems.
    // The chat window's view is rebuilt whenever the chat tells all its properties changed (a message sent, another
    // conversation chosen): the rebuilt view takes the old one's place in the window's page, which keeps its menu and
    // takes the view model's title again.
    [Collection(nameof(XamFormsTestHost))]
    public class ChatViewRebuildTests
    {
        public class MessageVM : ELMEVEX.ComponentModel.TreeRelationModel
        {
            [UIString, DisplayName("Wiadomość")]
            public string Text { get; set; } = "Pierwsza";
            public override string ToString() => Text;
        }

        private class StartApplication : XamApplication
        {
            public StartApplication() : base(new ExportComponentManager(typeof(ChatViewRebuildTests).Assembly)) { }
            protected override AppWindowIdentity GetStartAppPageDefinition() => null;
        }

        [Fact]
        public void WindowsViewRebuilt_ShowsTheNewValuesInTheSamePage()
        {
            var (before, after, samePage) = XamFormsTestHost.Current.Run(async () =>
            {
                var app = new StartApplication();
                var vm = new MessageVM();
                app.Navigate(vm);
                var detail = (NavigationPage)(app.MainPage is MasterDetailPage menu ? menu.Detail : app.MainPage);
                static System.Collections.Generic.IEnumerable<Element> Tree(Element e) => new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Tree));
                var page = detail.CurrentPage;
                var before = await XamFormsTestHost.WaitFor(() => Tree(page).OfType<Entry>().FirstOrDefault()?.Text);
                vm.Text = "Druga";
                vm.CallPropertyChanged();
                var after = await XamFormsTestHost.WaitFor(() => Tree(detail.CurrentPage).OfType<Entry>().FirstOrDefault(x => x.Text == "Druga")?.Text);
                return (before, after + "/" + detail.CurrentPage.Title, detail.CurrentPage == page);
            });

            Assert.Equal("Pierwsza", before);
            Assert.Equal("Druga/Druga", after); // the page's title is the view model's again
            Assert.True(samePage);
        }
    
        private static System.Type Touch(ListView list) => list.GetType().GetInterfaces().FirstOrDefault(i => i.Name == "IControlWithTouchGestures");

        [Fact]
        public void ConversationScreen_MembersChosenOnTheList_ReachItsSelectedItems()
        {
            var chosen = XamFormsTestHost.Current.Run(async () =>
            {
                var app = new StartApplication();
                var vm = new ChatConversationVM(new IChatIdentity[] { new ChatUserIdentity(1, "Kowalski Jan"), new ChatUserIdentity(2, "Nowak Anna") }, true);
                app.Navigate(vm);
                var detail = (NavigationPage)(app.MainPage is MasterDetailPage menu ? menu.Detail : app.MainPage);
                static System.Collections.Generic.IEnumerable<Element> Tree(Element e) => new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Tree));
                var list = await XamFormsTestHost.WaitFor(() => Tree(detail.CurrentPage).OfType<ListView>().FirstOrDefault(x => Touch(x) != null));
                var row = ((ViewCell)((ITemplatedItemsView<Cell>)list).TemplatedItems[1]).View;
                Touch(list).GetMethod("OnLongTap").Invoke(list, new object[] { row }); // as the list's renderer hands it a long touch
                return await XamFormsTestHost.WaitFor(() => vm.SelectedItems?.Select(x => x.Id).ToArray());
            });

            Assert.Equal(new[] { "Person:2" }, chosen);
        }
    }
}
