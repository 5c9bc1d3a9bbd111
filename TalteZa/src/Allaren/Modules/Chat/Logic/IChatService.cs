/*
 * Declares a two-value change kind and a chat service exposing three read-only flags.
 */
namespace Allaren.Modules.Chat.Logic
{
    public enum ChangeType
    {
        Added,
        Removed
    }

    public interface IChatService
    {
        bool Enabled { get; }
        bool IsAvailable { get; }
        bool IsInitialized { get; }
    }
}
