/*
 * Exposes chat state flags, an asynchronous stop, and subscribing and unsubscribing by integer
 * subscriber id.
 */
using System.Threading.Tasks;

namespace TalteZa.Services {
    public interface IChatService {
        bool Enabled { get; }
        bool IsAvailable { get; }
        bool IsInitialized { get; }

        Task StopAsync();
        void Subscribe(int subscriberId);
        void Unsubscribe(int subscriberId);
    }
}
