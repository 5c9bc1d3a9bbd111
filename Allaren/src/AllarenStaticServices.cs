/*
 * Gives static code one place to reach the platform services that the application installs by
 * setting Services. Each accessor reads Services again on every call and follows it with the
 * null-conditional operator. So every accessor returns null until Services is set, and all of them
 * switch together when Services is replaced.
 */
using JetBrains.Annotations;
using Allaren.Api;
using Allaren.Data;
using Allaren.Identity;
using Allaren.Localization;
using Allaren.Security;
using Allaren.Settings;
using Allaren.Text.Json;

namespace Allaren
{
    /// <summary>
    /// Static access to the platform services (<see cref="IAllarenServices"/>) that the application installs at its start.
    /// </summary>
    [PublicAPI]
    public static class AllarenStaticServices
    {
        /// <summary>
        /// Settable at any time with no guard, so whatever code runs last decides which service set
        /// all the accessors below return.
        /// </summary>
        public static IAllarenServices Services { get; set; }

        public static IAllarenAppContext AllarenAppContext => Services?.AppContext;
        public static IAllarenApiService AllarenApi => Services?.Api;
        public static IAllarenIdentityManager AllarenIdentityManager => Services?.IdentityManager;
        public static IAllarenSettingsManager AllarenSettingsManager => Services?.SettingsManager;
        public static IAllarenPermissionManager AllarenPermissionManager => Services?.PermissionManager;
        public static IAllarenStringLocalizer AllarenStringLocalizer => Services?.StringLocalizer;
        public static IAllarenDataHelper AllarenDataHelper => Services?.DataHelper;
        public static IAllarenJsonSerializer AllarenJsonSerializer => Services?.JsonSerializer;
    }
}
