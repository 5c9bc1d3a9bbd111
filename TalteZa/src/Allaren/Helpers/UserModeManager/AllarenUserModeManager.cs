namespace Allaren.Helpers.UserModeManager
{
    /// <summary>
    /// The user's working modes beside the normal one: service (support tools), developer (diagnostics) and design
    /// (editing the app's pages and shortcuts). All off until switched on.
    /// </summary>
    public static class AllarenUserModeManager
    {
        public static bool ServiceModeEnabled { get; set; }

        public static bool DeveloperModeEnabled { get; set; }

        public static bool DesignModeEnabled { get; set; }
    }
}
