using System.ComponentModel;
using System.Linq;
using ELMEVEX.App.Windows;
using ELMEVEX.ComponentModel.Composition;
using ELMEVEX.UI.XamForms.App;
using FenraNix.UI.Annotations;
using TalteZa.Tests.XamForms;
using Xamarin.Forms;
using Xunit;

namespace TalteZa.Tests.Chat
{
    // The chat window's view is rebuilt whenever the chat tells all its properties changed (a message sent, another
    // conversation chosen): the rebuilt view takes the old one's place in the window's page, which keeps its menu.
    [Collection(nameof(XamFormsTestHost))]
    public class ChatViewRebuildTests
    {
        public class MessageVM : ELMEVEX.ComponentModel.TreeRelationModel
        {
            [UIString, DisplayName("Wiadomość")]
            public string Text { get; set; } = "Pierwsza";
            public override string ToString() => "Chat";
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
                return (before, after, detail.CurrentPage == page);
            });

            Assert.Equal("Pierwsza", before);
            Assert.Equal("Druga", after);
            Assert.True(samePage);
        }
    }
}
