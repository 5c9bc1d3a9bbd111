namespace Allaren.Modules.Chat.Logic.VPhone
{
    /// <summary>
    /// The kind of the image that stands for a sender from outside the company (its file goes with it); no sender
    /// of the API carries one.
    /// </summary>
    public enum ChatExternalSenderDataType
    {
    }
}
