/*
 * Provides two permission rules that are created on first access and cached in static fields. Each
 * pairs a localized description, fixed when the rule is created, with a check that reads the
 * matching app-context flag whenever it runs.
 */
using System.Threading.Tasks;

namespace Allaren.Security
{
    public static class AllarenPermissionsRules
    {
        private static PermissionRule s_developerMode;
        private static PermissionRule s_serviceMode;

        public static PermissionRule DeveloperMode => s_developerMode ??= PermissionRule
            .Create(AllarenStaticServices.AllarenStringLocalizer["Tryb deweloperski."], _ => Task.FromResult(AllarenStaticServices.AllarenAppContext.IsDeveloperMode));

        public static PermissionRule ServiceMode => s_serviceMode ??= PermissionRule
            .Create(AllarenStaticServices.AllarenStringLocalizer["Tryb serwisowy."], _ => Task.FromResult(AllarenStaticServices.AllarenAppContext.IsServiceMode));
    }
}
