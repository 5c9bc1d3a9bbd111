/*
 * Contract for handling a UI message within a given context.
 */
namespace FenraNix.UI
{
    public interface IMessageHandler
    {
        void HandleMessage(object context, UIMessage message);
    }
}
