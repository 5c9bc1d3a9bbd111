/*
 * Declares a push-messaging service with availability and settings checks, synchronous and
 * asynchronous initialization that return a string, stopping, and topic subscription and naming.
 */
using System.Threading.Tasks;

namespace TalteZa.Device.PushNotifications
{
    public interface IFcmService
    {
        bool IsAvailable { get; }

        bool IsFcmForCurrentPlatformEnabledInAllarenSettings { get; }

        string Initialize();

        Task<string> InitializeAsync();

        Task StopAsync();

        void SubscribeToTopic(string topic);

        void UnsubscribeFromTopic(string topic);

        string CreateTopic(string dbHash, int type, int? userId);
    }
}
