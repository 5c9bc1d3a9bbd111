namespace Allaren
{
    /// <summary>
    /// What the app was started for: the whole app, or the chat alone (AllarenAppContext.ChangeAppRunMode).
    /// </summary>
    public enum ApplicationRunMode
    {
        Normal,
        Chat
    }
}
