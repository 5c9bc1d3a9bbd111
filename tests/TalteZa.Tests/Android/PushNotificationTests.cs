using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Firebase.Messaging;
using Android.Hosting;
using TalteZa.XamAndroid.Device.PushNotifications;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Android
{
    // A push message whose data holds a link (StartupLink, StartupProfile): Firebase hands it to the app's messaging
    // service, the app's listener posts a notification through the Android notifications service; a tap on it starts the
    // app with the link, which signs the profile in and opens the client's card.
    [Collection(nameof(XamFormsTestHost))]
    public class PushNotificationTests
    {
        [Fact]
        public void PushMessageWithLink_TapOnItsNotification_OpensTheClientsCard()
        {
            using (new AppProcess())
            {
                var data = new Dictionary<string, string>
                {
                    ["title"] = "Nowy klient", ["body"] = "ALFA",
                    ["StartupLink"] = "talteza://crm/clients/show?id=1", ["StartupProfile"] = "1", // the example profile of a new central database
                };
                Task.Run(() => new AndroidFirebaseMessagesReceiver().OnMessageReceived(new RemoteMessage(data))).Wait();

                var posted = NotificationManager.Posted.Last(x => x.Notification.Title == "Nowy klient");
                Assert.Equal("ALFA", posted.Notification.Text);
                Host.MainThread.Invoke(() => posted.Notification.ContentIntent.Send());

                Assert.Equal("ClientVM", AppProcess.WaitForWindow("ClientVM"));
                Assert.True(global::Allaren.Logic.ProfileManager.Instance.Profile.IsExample);
            }
        }
    }
}
