/*
 * Connects Firebase Cloud Messaging on Android. FcmService is exported as the BaseFcmService
 * dependency. It checks Play Services and the settings, builds a FirebaseApp from settings values,
 * returns a fresh token, and manages topic subscriptions with an "android_" prefix. Two Android
 * services receive Firebase intents: token refresh events are accepted but do nothing, and
 * incoming messages go to a lazily created FirebaseMessagesReceiver. Before handling, that
 * receiver makes sure Xamarin.Forms and the app are initialized.
 */
using System.Threading.Tasks;
using Android.Gms.Common;
using Firebase;
using Firebase.Iid;
using ELMEVEX.Utils;
using TalteZa.Android;
using TalteZa.Data.Settings;
using TalteZa.Device.PushNotifications;
using Firebase.Messaging;
using Android.App;

namespace TalteZa.XamAndroid.Device.PushNotifications
{
    [Allaren.Framework.Attributes.VendoDependencyExport(typeof(BaseFcmService))]
    public class FcmService : BaseFcmService
    {
        #region Properties / Fields
        public static global::Android.Content.Context Context
        {
            get
            {
                return VendoXamAndroidApp.Context;
            }
        }
        #endregion

        #region BaseFcmService implementation
        public override bool IsAvailable
        {
            get
            {
                var availability = GoogleApiAvailability.Instance;
                int isAvailable = availability.IsGooglePlayServicesAvailable(Context);
                // Only Success counts; any other Play Services result, such as missing or
                // outdated, makes FCM unavailable.
                return isAvailable == ConnectionResult.Success;
            }
        }

        public override bool IsFcmForCurrentPlatformEnabledInVendoSettings
        {
            get
            {
                return SettingsManager.Current.PushNotificationsAndroidType == Allaren.API.DTO.Program.TalteZa.TalteZaPowiadomieniaPushTyp.Fcm;
            }
        }

        /// <summary>
        /// All five values come from settings and are checked with Guard before the Firebase
        /// options are built.
        /// </summary>
        public override string Initialize ()
        {
            string senderId = SettingsManager.Current.PushNotificationsFcmAndroidSenderId;
            string applicationId = SettingsManager.Current.PushNotificationsFcmAndroidApplicationId;
            string apiKey = SettingsManager.Current.PushNotificationsFcmAndroidApiKey;
            string databaseUrl = SettingsManager.Current.PushNotificationsFcmAndroidDatabaseUrl;
            string storageBucket = SettingsManager.Current.PushNotificationsFcmAndroidStorageBucket;

            Guard.ArgumentNotNullOrWhiteSpace(senderId, "senderId");
            Guard.ArgumentNotNullOrWhiteSpace(applicationId, "applicationId");
            Guard.ArgumentNotNullOrWhiteSpace(apiKey, "apiKey");
            Guard.ArgumentNotNullOrWhiteSpace(databaseUrl, "databaseUrl");
            Guard.ArgumentNotNullOrWhiteSpace(storageBucket, "storageBucket");

            var options = new FirebaseOptions.Builder()
                .SetApplicationId(applicationId)
                .SetApiKey(apiKey)
                .SetDatabaseUrl(databaseUrl)
                .SetGcmSenderId(senderId)
                .SetStorageBucket(storageBucket)
                .Build();

            // Registers a FirebaseApp with these options on the app's context.
            var firebaseApp = FirebaseApp.InitializeApp(FcmService.Context, options);

            FirebaseInstanceId firebaseInstance = FirebaseInstanceId.GetInstance(firebaseApp);

            string token = firebaseInstance.Token;
            firebaseInstance.DeleteInstanceId();
            // The instance id is deleted first, so the token returned is freshly issued for the
            // configured sender with the "FCM" scope and not a cached one. Both calls block.
            token = firebaseInstance.GetToken(senderId, "FCM");

            return token;
        }

        public override Task StopAsync()
        {
            // Deletion blocks, so it runs on a background task; it uses the default
            // FirebaseInstanceId instance.
            return Task.Factory.StartNew(() =>
                {
                    var instance = FirebaseInstanceId.Instance;
                    instance.DeleteInstanceId();
                });
        }
        #endregion

        #region BaseFcmService topic
        public override void SubscribeToTopic(string topic)
        {            
            FirebaseMessaging.Instance.SubscribeToTopic(topic);
        }

        public override void UnsubscribeFromTopic(string topic)
        {
            FirebaseMessaging.Instance.UnsubscribeFromTopic(topic);
        }

        public override string CreateTopic(string dbHash, int type, int? userId)
        {
            // Prefixes the shared topic format, e.g. base value "X" gives "android_X".
            return "android_" + base.CreateTopic(dbHash, type, userId);
        }
        #endregion
    }

    [Service]
    [IntentFilter (new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class CustomFirebaseInstanceIdService : FirebaseInstanceIdService
    {
        const string TAG = "MyFirebaseIIDService";
        public override void OnTokenRefresh ()
        {
            
        }
    }

    [Service]
    [IntentFilter (new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class AndroidFirebaseMessagesReceiver: FirebaseMessagingService 
    {
        #region Properties/Fields
        private FirebaseMessagesReceiver s_receiver;
        protected FirebaseMessagesReceiver Receiver
        {
            get
            {
                // One receiver is created per service instance, on first use.
                return s_receiver ?? (s_receiver = new FirebaseReceiverImplementation(this));
            }
        }

        class FirebaseReceiverImplementation : FirebaseMessagesReceiver
        {
            #region Constructors
            public FirebaseReceiverImplementation(FirebaseMessagingService service)
            {
                Guard.ArgumentNotNull(service, "service");
                m_service = service;
            }
            #endregion

            #region Overrides of FirebaseMessageReceiverBase
            /// <summary>
            /// Runs when the receiver loads. The base load comes first, then Xamarin.Forms is
            /// initialized with the service as context if no activity has done so, then the app's
            /// service start-up steps run.
            /// </summary>
            public override void OnLoad()
            {
                base.OnLoad();

                if (!Xamarin.Forms.Forms.IsInitialized)
                {
                    Xamarin.Forms.Forms.Init(m_service, new global::Android.OS.Bundle());
                }

                VendoXamAndroidApp.InitializeAppForService();
            }
            #endregion

            #region Fields
            private FirebaseMessagingService m_service;
            #endregion
        }
        #endregion

        public override void OnMessageReceived (RemoteMessage message)
        {   
            // Only the message's data payload is passed on; any notification part is not
            // forwarded.
            Receiver.OnMessageReceived(message.Data);
        }
    }
}
