using System.Linq;
using System.Threading.Tasks;

namespace Vendo.Core.Helpers
{
    /// <summary>
    /// Asks the user for device permissions; the platform sets <see cref="Current"/> (Android: AndroidPermissionsHelper).
    /// </summary>
    public abstract class PermissionsHelper
    {
        /// <summary>The platform's helper; one that grants everything until the platform sets its own.</summary>
        public static PermissionsHelper Current { get; set; } = new GrantAllPermissionsHelper();

        public abstract Task<PermissionsResult> RequestPermissions(params SystemPermissions[] permissions);

        public abstract Task<PermissionResult[]> RequestRawPermissions(params SystemPermissions[] permissions);

        private sealed class GrantAllPermissionsHelper : PermissionsHelper
        {
            public override Task<PermissionsResult> RequestPermissions(params SystemPermissions[] permissions)
                => Task.FromResult(new PermissionsResult(Grant(permissions)));

            public override Task<PermissionResult[]> RequestRawPermissions(params SystemPermissions[] permissions)
                => Task.FromResult(Grant(permissions));

            private static PermissionResult[] Grant(SystemPermissions[] permissions)
                => (permissions ?? new SystemPermissions[0]).Select(x => new PermissionResult { Permission = x, Status = PermissionStatus.Granted }).ToArray();
        }
    }
}
