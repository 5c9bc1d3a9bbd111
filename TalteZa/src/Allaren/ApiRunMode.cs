namespace Allaren
{
    /// <summary>
    /// Where the app's API calls go: the profile's remote server, or a local one (AllarenAppContext.ChangeApiMode).
    /// </summary>
    public enum ApiRunMode
    {
        Remote,
        Local
    }
}
