using System;
using System.IO;
using System.Linq;
using Allaren.Data;
using Allaren.Logic;
using Allaren.Modules.Profiles;
using ELMEVEX.Data.DB.SQLite;
using FenraNix.UI;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xamarin.Forms;
using Xunit;

namespace TalteZa.Tests.App.Profiles
{
    // The profile list's row commands (the controller's [UIAction(ContextMember = Items)] Edit and Delete) are the list's
    // item menu: a swipe across a row (the list's pan gesture, as the renderer hands it) runs Edit on that row's profile,
    // which opens the profile's card.
    [Collection(nameof(XamFormsTestHost))]
    public class ProfileListTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "talteza-profiles-" + Guid.NewGuid().ToString("N"));

        public ProfileListTests()
        {
            Directory.CreateDirectory(m_dir);
            CentralDbManager.LinkProvider = new SQLiteLinkProvider($"Data Source={Path.Combine(m_dir, "TalteZaCentral.db3")};Pooling=False");
            CentralDbManager.InitializeDatabase();
        }

        public void Dispose() => TestFolders.Leave(m_dir);

        [Fact]
        public void SwipeOnAProfileRow_OpensTheProfileCardToEdit()
        {
            var card = JobHost.Run(async () =>
            {
                _ = UIManager.ShowWindowAsync(new ProfilesVM(false));
                var page = await XamFormsTestHost.WaitFor(() => (Xamarin.Forms.Application.Current.MainPage as NavigationPage)?.CurrentPage);
                var list = await XamFormsTestHost.WaitFor(() => XamFormsTestHost.Descendants(page).OfType<ListView>().FirstOrDefault());
                var row = ((ITemplatedItemsView<Cell>)list).TemplatedItems.OfType<ViewCell>().First().View;
                var pan = list.GetType().GetInterfaces().Single(i => i.Name == "IControlWithTouchGestures").GetMethod("OnPanX");
                pan.Invoke(list, new object[] { row, true, 0.9 });
                pan.Invoke(list, new object[] { row, false, 0.9 });
                return await JobHost.Shown<ProfileVM>();
            });

            Assert.Equal("Edycja Profilu", card.ToString());
            Assert.True(card.Model.IsExample);
        }

        // A new profile entered by hand and left empty: Save (as Login) runs the form's checks first, their messages show on the
        // page, the form stays open and no profile is stored.
        [Fact]
        public void SaveOfAnEmptyProfile_IsRefusedWithTheFormsMessages()
        {
            var (message, open) = JobHost.Run(async () =>
            {
                var form = new ProfileVM(new Profile(), false);
                _ = UIManager.ShowWindowAsync(form);
                var save = await XamFormsTestHost.WaitFor(() => JobHost.Menu().FirstOrDefault(x => x.Caption == "Save"));
                var alerts = XamFormsTestHost.AnswerAlerts(Xamarin.Forms.Application.Current.MainPage, true);
                save.OnClick(null);
                var alert = await XamFormsTestHost.WaitFor(() => alerts.FirstOrDefault());
                var open = await JobHost.Shown<ProfileVM>() == form;
                await JobHost.Close(form);
                return (alert.Message, open);
            });

            Assert.True(open);
            Assert.Contains("Pole Url jest wymagane", message);
            Assert.Single(CentralUnitOfWork.ProfileRepository.List()); // the example profile alone
        }
    }
}
