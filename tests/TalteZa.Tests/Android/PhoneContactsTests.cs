using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Hosting;
using TalteZa.XamAndroid.Device;
using TalteZa.Android.Activities;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Android
{
    // The phone-call listeners that read the device's phone book (013 ContactsService): a caller whom the example profile
    // knows (Marek Wójcik of Sklep Beta, 603 555 666) and the phone book does not, is named while the phone rings and
    // offered as a new contact after the call; once the phone book has the number, neither happens.
    [Collection(nameof(XamFormsTestHost))]
    public class PhoneContactsTests
    {
        private static void SignIn()
        {
            foreach (var posted in NotificationManager.Posted)
                new NotificationManager().Cancel(posted.Tag, posted.Id);
            var start = new Intent(global::Android.App.Application.Context, typeof(SplashActivity));
            start.PutExtra("StartupLink", "talteza://crm/clients/show?id=1");
            start.PutExtra("StartupProfile", "1"); // the example profile of a new central database
            Host.MainThread.Invoke(() => Host.Launch(start));
            Assert.Equal("ClientVM", AppProcess.WaitForWindow("ClientVM"));
        }

        private static void Call(string number, params string[] states)
        {
            foreach (var state in states)
            {
                var intent = new Intent("android.intent.action.PHONE_STATE");
                intent.PutExtra("state", state);
                intent.PutExtra("incoming_number", number);
                Host.MainThread.Invoke(() => new PhoneCallReceiver().OnReceive(global::Android.App.Application.Context, intent));
            }
        }

        private static Notification WaitFor(string text)
        {
            for (var i = 0; i < 400; i++)
            {
                var posted = NotificationManager.Posted.FirstOrDefault(x => x.Notification.Text?.StartsWith(text) == true);
                if (posted.Notification != null)
                    return posted.Notification;
                Thread.Sleep(25);
            }
            return null;
        }

        [Fact]
        public void RingingCall_NamesTheCallerTheAppKnows_UntilThePhoneBookHasTheNumber()
        {
            using (new AppProcess())
            {
                SignIn();
                TalteZa.Data.Settings.SettingsManager.AddEventAfterPhoneCall = true;

                Call("603555666", "RINGING");
                Assert.NotNull(WaitFor("Sklep Beta s.c. - Marek Wójcik dzwoni."));
                Call("603555666", "OFFHOOK", "IDLE");
                Assert.NotNull(WaitFor("Zakończono rozmowę z Sklep Beta s.c. - Marek Wójcik")); // the last listener of the call's end
                Assert.DoesNotContain(NotificationManager.Posted, x => x.Notification.Text.EndsWith("dzwoni.")); // answered: closed

                PhoneBook.Add("+48 603 555 666", "Marek Wójcik");
                foreach (var posted in NotificationManager.Posted)
                    new NotificationManager().Cancel(posted.Tag, posted.Id);
                Call("603555666", "RINGING", "OFFHOOK", "IDLE");
                Assert.NotNull(WaitFor("Zakończono rozmowę z Sklep Beta s.c. - Marek Wójcik"));
                Assert.Single(NotificationManager.Posted); // neither "dzwoni" nor "Rozpoznano numer"
            }
        }

        [Fact]
        public void EndedCall_ItsNotificationOpensTheContactsAppWithTheNumberAndTheKnownNames()
        {
            using (new AppProcess())
            {
                SignIn();
                var starts = new List<Intent>();
                void OnStart(ActivityRequest request) { lock (starts) starts.Add(request.Intent); }
                Host.StartRequested += OnStart;
                try
                {
                    Call("603555666", "RINGING", "OFFHOOK", "IDLE");
                    var offer = WaitFor("Rozpoznano numer 603555666 jako Sklep Beta s.c. - Marek Wójcik. Czy chcesz dodać nowy kontakt?");
                    Assert.NotNull(offer);

                    Host.MainThread.Invoke(() => Host.Activities.Reverse().ToList().ForEach(x => x.Finish())); // the user left the app
                    Host.MainThread.Invoke(() => offer.ContentIntent.Send());
                    Intent insert = null;
                    for (var i = 0; i < 400 && insert == null; i++)
                    {
                        Thread.Sleep(25);
                        Host.MainThread.Invoke(() => Host.RunPendingStarts());
                        lock (starts)
                            insert = starts.FirstOrDefault(x => x.Action == "android.intent.action.INSERT");
                    }

                    Assert.NotNull(insert);
                    Assert.Equal(("603555666", "Marek Wójcik", "Sklep Beta s.c."), (insert.GetStringExtra("phone"), insert.GetStringExtra("name"), insert.GetStringExtra("company")));
                }
                finally
                {
                    Host.StartRequested -= OnStart;
                }
            }
        }
    }
}
