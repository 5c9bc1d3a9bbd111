using System.Threading.Tasks;

namespace TalteZa.Device.PushNotifications
{
    /// <summary>
    /// The platform's Firebase Cloud Messaging service (the platform derives and exports it).
    /// </summary>
    public abstract class BaseFcmService : IFcmService
    {
        public abstract bool IsAvailable { get; }

        public abstract bool IsFcmForCurrentPlatformEnabledInVendoSettings { get; }

        public bool IsFcmForCurrentPlatformEnabledInAllarenSettings => IsFcmForCurrentPlatformEnabledInVendoSettings;

        public abstract string Initialize();

        public virtual Task<string> InitializeAsync()
        {
            return Task.Run(() => Initialize());
        }

        public abstract Task StopAsync();

        public abstract void SubscribeToTopic(string topic);

        public abstract void UnsubscribeFromTopic(string topic);

        /// <summary>The topic of one database, notification type and user (FCM topic names take [a-zA-Z0-9-_.~%]).</summary>
        public virtual string CreateTopic(string dbHash, int type, int? userId)
        {
            return userId.HasValue ? $"{dbHash}_{type}_{userId.Value}" : $"{dbHash}_{type}";
        }
    }
}
