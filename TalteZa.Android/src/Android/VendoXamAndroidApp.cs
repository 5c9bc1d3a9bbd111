/*
 * Provides the Android side of the app. It resolves the Context that other Android code uses,
 * opens the store page, ends the process and sets up FCM topic subscriptions for the main profile.
 * It also exposes static start-up steps for running the app without an activity. Each start-up
 * step is guarded by its own static flag, so repeated calls do nothing. InitializeAppForService
 * runs them in a fixed order: exception hooks first, then the Xamarin.Forms platform if it is not
 * yet set up, then the app platform.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using ELMEVEX.Data.Framework;
using ELMEVEX.UI;
using ELMEVEX.UI.XamForms;
using ELMEVEX.UI.XamForms.Android;
using Vendo.Core.Helpers;
using Allaren.Data;
using Allaren.Data.Weryfon;
using Allaren.Device.Helpers;
using TalteZa.Android.Activities;
using TalteZa.Android.Data.DB;
using TalteZa.Android.Data.DB.Configuration;
using TalteZa.Android.DependencyProviders;
using TalteZa.Android.Documents;
using TalteZa.Android.Documents.PrintPreview;
using TalteZa.Data.Documents.PrintPreview;
using TalteZa.Data.Settings;
using Xamarin.Forms;
using TalteZa.Data.WindowsCE;
using Allaren.Logic;
using TalteZa.XamAndroid.Device.Scanner;
using TalteZa.XamAndroid.Weryfon;
using Vendo.API.DTO.Program.TalteZa;
using Allaren.Framework.DependencyServices;
using TalteZa.Device.PushNotifications;
using Allaren.Modules.Registers.Logic;
using TalteZa.Data;
using Xamarin.Forms.Platform.Android;
using TalteZa.XamAndroid.Device.PushNotifications;
using Allaren.Framework;

namespace TalteZa.Android
{
    public sealed class VendoXamAndroidApp : XamForms.VendoXamApp
    {
        #region Initialize Methods
        /// <summary>
        /// Set only after every step of InitializeAppForService has finished, and never reset. If a
        /// step throws, the flag stays false and the next call tries again.
        /// </summary>
        static bool AppForServiceInitialized { get; set; }

        static bool ExceptionsEventsInitialized { get; set; }

        static bool PlatformInitialized { get; set; }
            
        public static Context Context
        {
            get
            {
                // Prefers the current MainActivity and falls back to the Xamarin.Forms context
                // when no activity is set.
                Context context = Activities.MainActivity.Current;
                if (context == null)
                    context = Xamarin.Forms.Forms.Context;
                return context;
            }
        }

        protected override void OpenStore()
        {
            string packageName = Context.PackageName;
            Context.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("market://details?id=" + packageName)));
        }

        protected override void CloseApplication()
        {
            // Kills the app's own process at once instead of finishing its activities.
            global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
        }

        protected override async Task InitializePushNotifications ()
        {
            // The Android FcmService is installed before any of the FirebaseHelper calls below.
            FirebaseHelper.SetCustomFcmService(new FcmService());

            // Does nothing unless the settings choose FCM for Android and the helper reports it
            // available.
            if (FirebaseHelper.IsFcmForCurrentPlatformEnabledInVendoSettings 
                && FirebaseHelper.IsAvailable)
            {
                try
                {
                    // Only the main profile subscribes. Every profile with the same database hash
                    // gets its chat topic: the main profile is subscribed and every other profile
                    // is unsubscribed.
                    if (ProfileManager.Instance.Profile.IsMain)
                    {
                        await FirebaseHelper.InitializeIfNeededAsync();                     

                        //hasło mamy tylko w profilu głównym, więc musimy nasubskrybować do każdego profilu
                        var profiles = CentralUnitOfWork.ProfileRepository.List()
                            .Where (x => x.VendoDatabaseHash == ProfileManager.Instance.Profile.VendoDatabaseHash);
                        
                        foreach (var profile in profiles) 
                        {
                            // Errors are swallowed per profile, so one failing topic does not stop
                            // the rest.
                            try
                            {                                
                                var topic = CreateTopic(profile);

                                if (profile.IsMain)
                                    FirebaseHelper.SubscribeToTopic(topic);
                                else
                                    FirebaseHelper.UnsubscribeFromTopic(topic);                                
                            }
                            catch (Exception) {
                            }
                        }

                        //Nie można zapewnić, że w momencie usuwania obiektu będziemy _POłączeni z siecią
                        ProfileManager.Instance.ProfileRemoved += (s, e) => {
                            // profiles is a deferred Where over the list fetched above, so it is
                            // filtered again each time a profile is removed, against whatever
                            // profile ProfileManager holds at that moment; e is matched against
                            // the profile Id.
                            var profile = profiles.FirstOrDefault (x => x.Id == e);
                            if (profile != null)
                                FirebaseHelper.UnsubscribeFromTopic(CreateTopic(profile));
                        };
                    }
                }
                catch(Exception)
                {
                }
            }
        }     

        /// <summary>
        /// Idempotent set-up for code that runs without the normal UI start-up, such as the FCM
        /// message service.
        /// </summary>
        public static void InitializeAppForService()
        {
            if (!AppForServiceInitialized)
            {
                InitializeExceptionsEvents();
    
                if (!XamFormsPlatform.IsInitialized)
                {
                    XamFormsAndroidPlatform.Initialize(null);
                }
    
                InitializePlatform();
                AppForServiceInitialized = true;
            }
        }

        public static void InitializeExceptionsEvents()
        {
            if (!ExceptionsEventsInitialized)
            {
                // Hooks all three global sources of unhandled exceptions: the Android runtime, the
                // AppDomain and unobserved task exceptions.
                AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironmentOnUnhandledExceptionRaiser;
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;                  
                System.Threading.Tasks.TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;

                ExceptionsEventsInitialized = true;
            }
        }

        public static void InitializePlatform()
        {
            if (!PlatformInitialized)
            {
                VendoXamAndroidAppPlatform.Initialize();

                PlatformInitialized = true;
            }
        }        
        #endregion

        #region Exceptions events

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
        }

        static void TaskScheduler_UnobservedTaskException(object sender, System.Threading.Tasks.UnobservedTaskExceptionEventArgs e)
        {
        }

        static void AndroidEnvironmentOnUnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs raiseThrowableEventArgs)
        {
            // Marks every Android-raised exception as handled, so the runtime does not pass it on
            // as unhandled.
            raiseThrowableEventArgs.Handled = true;
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Builds the chat topic from the profile's database hash, the Chat notification type and
        /// its user id. Because the type is part of the topic, new notification types do not
        /// require existing subscriptions to change.
        /// </summary>
        internal static string CreateTopic(Profile profile)
        {
            var hash = profile.VendoDatabaseHash;
            //Dodajemy typ zdarzenia, żeby nie musieć aktualizować subskrypcji
            // w przypadku dodawania nowego typu powiadomienia lub zmiany filtrów
            return FirebaseHelper.CreateTopic(hash, (int)NotificationType.Chat, profile.VendoUserID);
        }
        #endregion
    }

}
