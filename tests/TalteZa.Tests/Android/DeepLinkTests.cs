using Android.Hosting;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Android
{
    // A link that another app, a notification or a phone-call listener hands in: the launcher's intent carries the
    // extras StartupLink and StartupProfile (as the platform's LaunchApplication puts them); the app signs the profile in
    // and, on its start page, runs the link through DefaultLinkResolver and the link controllers: the client's card opens.
    // The app's own Forms platform takes over as in LauncherTests.
    [Collection(nameof(XamFormsTestHost))]
    public class DeepLinkTests
    {
        [Fact]
        public void StartupLink_OfTheExampleProfile_OpensTheClientsCard()
        {
            using (new AppProcess())
            {
                AppProcess.Start("1", "talteza://crm/clients/show?id=1");

                Assert.Equal("ClientVM", AppProcess.WaitForWindow("ClientVM"));
                Assert.True(global::Allaren.Logic.ProfileManager.Instance.Profile.IsExample);
            }
        }
    }
}
