using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Hosting;
using TalteZa.XamAndroid.Device;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Android
{
    // An incoming call, answered and ended, from a number of the example profile's phone book (Marek Wójcik, Sklep Beta):
    // the phone-state broadcasts reach the manifest's receiver, which hands the ended call to the phone-call listeners;
    // the add-event listener posts its notification, and a tap on it (the app closed) opens adding an event. The example
    // profile is signed in first through a start link.
    [Collection(nameof(XamFormsTestHost))]
    public class PhoneCallTests
    {
        [Fact]
        public void IncomingCallEnded_TapOnItsNotification_OpensAddingAnEvent()
        {
            using (new AppProcess())
            {
                AppProcess.Start("1", "talteza://crm/clients/show?id=1");
                Assert.Equal("ClientVM", AppProcess.WaitForWindow("ClientVM"));
                TalteZa.Data.Settings.SettingsManager.AddEventAfterPhoneCall = true; // the profile's setting (example data: off)

                foreach (var state in new[] { "RINGING", "OFFHOOK", "IDLE" })
                {
                    var intent = new Intent("android.intent.action.PHONE_STATE");
                    intent.PutExtra("state", state);
                    intent.PutExtra("incoming_number", "603555666");
                    Host.MainThread.Invoke(() => new PhoneCallReceiver().OnReceive(global::Android.App.Application.Context, intent));
                }
                (string Tag, int Id, Notification Notification) posted = default;
                for (var i = 0; i < 400 && posted.Notification == null; i++)
                {
                    Thread.Sleep(25);
                    posted = NotificationManager.Posted.LastOrDefault(x => x.Notification.Text?.StartsWith("Zakończono rozmowę z Sklep Beta s.c. - Marek Wójcik (603555666)") == true);
                }
                Assert.NotNull(posted.Notification);

                Host.MainThread.Invoke(() => Host.Activities.Reverse().ToList().ForEach(x => x.Finish())); // the user left the app
                Host.MainThread.Invoke(() => posted.Notification.ContentIntent.Send());
                Assert.Equal("EventKindsVM", AppProcess.WaitForWindow("EventKindsVM"));
            }
        }
    }
}
