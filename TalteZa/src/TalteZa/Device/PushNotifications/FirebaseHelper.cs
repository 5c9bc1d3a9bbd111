using System.Threading.Tasks;
using Allaren.Framework;

namespace TalteZa.Device.PushNotifications
{
    /// <summary>
    /// The app's entry to push notifications over Firebase Cloud Messaging: the platform's <see cref="BaseFcmService"/>
    /// (set by the platform, else the exported one), initialized once per run.
    /// </summary>
    public static class FirebaseHelper
    {
        private static BaseFcmService s_service;
        private static Task<string> s_initialization;

        private static BaseFcmService Service => s_service ?? (s_service = VendoDependencyManager.Get<BaseFcmService>());

        /// <summary>The device's FCM token once initialized.</summary>
        public static string Token { get; private set; }

        public static void SetCustomFcmService(BaseFcmService service)
        {
            s_service = service;
            s_initialization = null;
        }

        public static bool IsAvailable => Service?.IsAvailable == true;

        public static bool IsFcmForCurrentPlatformEnabledInVendoSettings => Service?.IsFcmForCurrentPlatformEnabledInVendoSettings == true;

        /// <summary>Initializes the service on the first call; later calls wait for that one.</summary>
        public static async Task InitializeIfNeededAsync()
        {
            if (s_initialization == null || s_initialization.IsFaulted)
                s_initialization = Service.InitializeAsync();
            Token = await s_initialization;
        }

        public static void SubscribeToTopic(string topic) => Service?.SubscribeToTopic(topic);

        public static void UnsubscribeFromTopic(string topic) => Service?.UnsubscribeFromTopic(topic);

        public static string CreateTopic(string dbHash, int type, int? userId) => Service.CreateTopic(dbHash, type, userId);
    }
}
