using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Hosting;
using Allaren.Modules.Profiles;
using FenraNix.UI;
using FenraNix.UI.XamForms;
using TalteZa.Android.Activities;
using TalteZa.Tests.XamForms;
using TalteZa.XamForms;
using Xunit;

namespace TalteZa.Tests.Android
{
    // The app's start as Android runs it: the manifest's launcher (SplashActivity) is launched on the UI thread, starts
    // MainActivity, and the app shows its first page: with no profile stored, the new-profile form. The app sets up its
    // own Forms platform (which may be set up once), so the test host's platform steps aside and comes back after; Forms,
    // set up already by other tests, is told its flags are set (SetFlags must come before Init, as in a new process).
    [Collection(nameof(XamFormsTestHost))]
    public class LauncherTests
    {
        private static readonly PropertyInfo s_instance = typeof(XamFormsPlatform).GetProperty(nameof(XamFormsPlatform.Instance));

        [Fact]
        public void Launcher_StartsMainActivity_WhichShowsTheNewProfileForm()
        {
            var testHost = XamFormsTestHost.Current;
            var dir = Path.Combine(Path.GetTempPath(), "talteza-launch-" + Guid.NewGuid().ToString("N"));
            var cwd = Directory.GetCurrentDirectory();
            var mainThread = Host.MainThread;
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            s_instance.SetValue(null, null);
            typeof(Xamarin.Forms.Forms).GetField("s_flagsSet", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
            try
            {
                Host.MainThread = UiThread.Start();
                Host.MainThread.Invoke(() => Host.Launch(new Intent(global::Android.App.Application.Context, typeof(SplashActivity))));

                object page = null;
                for (var i = 0; i < 400 && page == null; i++)
                {
                    Thread.Sleep(25);
                    Host.MainThread.Invoke(() =>
                    {
                        Host.RunPendingStarts();
                        page = (Xamarin.Forms.Application.Current as VendoXamApp)?.ActiveViewModel as ProfileVM;
                    });
                }

                Assert.IsType<MainActivity>(Host.CurrentActivity);
                var form = Assert.IsType<ProfileVM>(page);
                Assert.Equal("Nowy Profil", form.ToString());
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
                Directory.Delete(dir, true);
                Host.MainThread = mainThread;
                testHost.Run(() =>
                {
                    typeof(UIPlatform).GetMethod("OnInitialize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(testHost, null);
                    s_instance.SetValue(null, testHost);
                    return Task.CompletedTask;
                });
            }
        }
    }
}
