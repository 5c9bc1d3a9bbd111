namespace TalteZa
{
    /// <summary>
    /// The kind of platform the app runs on (<see cref="VendoAppPlatformCore.PlatformType"/>).
    /// </summary>
    public enum VendoAppPlatformTypes
    {
        Unknown,
        Android,
        Ios,
        WinForms,
        Web,
        WebServer
    }
}
