/*
 * Signs in the example profile through a start link, then feeds phone-state broadcasts straight to
 * PhoneCallReceiver and polls NotificationManager.Posted for what the listeners post. Posted is
 * shared by every call in a test, so it is cleared before signing in and again before a repeated
 * call, and a number added to PhoneBook changes what a later call produces. Activity starts are
 * captured through Host.StartRequested, hooked before the action that starts the contacts app and
 * unhooked in finally. SignIn must come before Call, since the listeners act on the signed-in
 * profile.
 */
using System.Collections.Generic;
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
    // The phone-call listeners that read the device's phone book (013 ContactsService): a caller whom the example profile
    // knows (Marek Wójcik of Sklep Beta, 603 555 666) and the phone book does not, is named while the phone rings and
    // offered as a new contact after the call; once the phone book has the number, neither happens.
    [Collection(nameof(XamFormsTestHost))]
    public class PhoneContactsTests
    {
        /// <summary>
        /// Cancels each notification by its tag and id, so earlier ones no longer satisfy a later
        /// WaitFor or count against Assert.Single.
        /// </summary>
        private static void CancelPosted()
        {
            foreach (var posted in NotificationManager.Posted)
                new NotificationManager().Cancel(posted.Tag, posted.Id);
        }

        /// <summary>
        /// The client's card opening proves the link ran, which it only does once the profile is
        /// signed in.
        /// </summary>
        private static void SignIn()
        {
            CancelPosted();
            AppProcess.Start("1", "talteza://crm/clients/show?id=1");
            Assert.Equal("ClientVM", AppProcess.WaitForWindow("ClientVM"));
        }

        /// <summary>
        /// One intent per state, handed over in the order given and run on the main thread; the
        /// number is the same in each.
        /// </summary>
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

        /// <summary>
        /// Polls up to 400 times, 25 ms apart (about 10 s), and returns null on timeout so the
        /// caller's Assert.NotNull fails. Texts are matched by their start only.
        /// </summary>
        private static Notification WaitFor(string text)
        {
            for (var i = 0; i < 400; i++)
            {
                var posted = NotificationManager.Posted.FirstOrDefault(x => x.Notification.Text?.StartsWith(text) == true);
                // Posted holds tuples, so FirstOrDefault yields a default tuple when nothing
                // matches; its Notification is null.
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
                // Without this setting the call's end posts no notification to wait for.
                TalteZa.Data.Settings.SettingsManager.AddEventAfterPhoneCall = true;

                Call("603555666", "RINGING");
                Assert.NotNull(WaitFor("Sklep Beta s.c. - Marek Wójcik dzwoni."));
                Call("603555666", "OFFHOOK", "IDLE");
                // Assert.DoesNotContain below checks that answering removed the ringing
                // notification.
                Assert.NotNull(WaitFor("Zakończono rozmowę z Sklep Beta s.c. - Marek Wójcik")); // the last listener of the call's end
                Assert.DoesNotContain(NotificationManager.Posted, x => x.Notification.Text.EndsWith("dzwoni.")); // answered: closed

                // The number is stored with a country prefix and spaces, unlike the caller's
                // number; the following asserts show it is still matched.
                PhoneBook.Add("+48 603 555 666", "Marek Wójcik");
                // Cleared so Assert.Single counts only the second call's notifications.
                CancelPosted();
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
                // A lock guards the list, because the handler adds to it while the loop below
                // reads it.
                var starts = new List<Intent>();
                void OnStart(ActivityRequest request) { lock (starts) starts.Add(request.Intent); }
                Host.StartRequested += OnStart;
                try
                {
                    Call("603555666", "RINGING", "OFFHOOK", "IDLE");
                    var offer = WaitFor("Rozpoznano numer 603555666 jako Sklep Beta s.c. - Marek Wójcik. Czy chcesz dodać nowy kontakt?");
                    Assert.NotNull(offer);

                    // Finished newest first, leaving no activity running when the notification is
                    // tapped.
                    Host.MainThread.Invoke(() => Host.Activities.Reverse().ToList().ForEach(x => x.Finish())); // the user left the app
                    Host.MainThread.Invoke(() => offer.ContentIntent.Send());
                    Intent insert = null;
                    for (var i = 0; i < 400 && insert == null; i++)
                    {
                        Thread.Sleep(25);
                        // Lets the host carry out queued starts on the main thread.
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
        // A number whose call notification counted several records (the add link's resultsCount): adding it opens "Nowy
        // kontakt" to choose whose it is; its Save hands the contacts app the chosen person and closes once the phone book
        // has the number (the user came back without saving: it stays).
        [Fact]
        public void AddContact_OfSeveralMatches_ClosesOnlyOnceTheContactsAppSavedIt()
        {
            using (new AppProcess())
            {
                SignIn();
                // Whole requests are kept, because DeliverResult needs the request and not only
                // its intent.
                var starts = new List<ActivityRequest>();
                void OnStart(ActivityRequest request) { lock (starts) starts.Add(request); }
                // Removes what it returns, so the second Save's insert is not mistaken for the
                // first.
                ActivityRequest NextInsert()
                {
                    for (var i = 0; i < 400; i++)
                    {
                        lock (starts)
                            if (starts.FirstOrDefault(x => x.Intent.Action == "android.intent.action.INSERT") is { } found)
                            {
                                starts.Remove(found);
                                return found;
                            }
                        Thread.Sleep(25);
                    }
                    return null;
                }
                Host.StartRequested += OnStart;
                try
                {
                    Host.MainThread.Invoke(() => new TalteZa.Modules.CRM.PhoneNumbers.PhoneNumbersLinkController().AddNew("601111222", 3));
                    Assert.Equal("AddContactVM", AppProcess.WaitForWindow("AddContactVM"));
                    var window = Host.MainThread.Invoke(() => FenraNix.UI.UIAppContext.Current.WindowManager.Windows.Last(x => !x.IsClosed));
                    var vm = (TalteZa.Modules.CRM.PhoneNumbers.ViewModels.AddContactVM)window.ViewContext.Model;
                    object Prop(object o, string name) => o.GetType().GetProperty(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(o);
                    // Reaches the window's own controller by reflection, so Save runs on the same
                    // instance as the window.
                    var controller = ((System.Collections.IEnumerable)Prop(Prop(Prop(Prop(Prop(window, "Manager"), "Root"), "View"), "Logic"), "Controllers")).Cast<object>()
                        .Select(x => Prop(x, "Instance")).OfType<TalteZa.Modules.CRM.PhoneNumbers.Controllers.AddContactController>().Single(); // the window's own
                    var names = Host.MainThread.Invoke(() => vm.ConnectedObjects.Select(x => x.DisplayName).ToArray());
                    Assert.Contains("Hurtownia Alfa Sp. z o.o. - Tomasz Zieliński", names);

                    Host.MainThread.Invoke(() => vm.ConnectedObject = vm.ConnectedObjects.Single(x => x.DisplayName.EndsWith("Tomasz Zieliński")));
                    Host.MainThread.Invoke(() => controller.Save(vm));
                    var insert = NextInsert();
                    Assert.Equal(("601111222", "Tomasz Zieliński"), (insert.Intent.GetStringExtra("phone"), insert.Intent.GetStringExtra("name")));
                    // Cancelled with the phone book unchanged, so the window must stay open.
                    Host.DeliverResult(insert, Result.Canceled);
                    for (var i = 0; i < 3; i++)
                        Host.MainThread.Invoke(() => { }); // the result, then Save's check of the phone book
                    Assert.Equal("AddContactVM", AppProcess.WaitForWindow("AddContactVM"));

                    Host.MainThread.Invoke(() => controller.Save(vm));
                    insert = NextInsert();
                    // Added before the Ok result so Save's check of the phone book finds the
                    // number and the window closes, showing the client's card again.
                    PhoneBook.Add(insert.Intent.GetStringExtra("phone"), insert.Intent.GetStringExtra("name"));
                    Host.DeliverResult(insert, Result.Ok);
                    Assert.Equal("ClientVM", AppProcess.WaitForWindow("ClientVM"));
                }
                finally
                {
                    Host.StartRequested -= OnStart;
                }
            }
        }
    }
}
