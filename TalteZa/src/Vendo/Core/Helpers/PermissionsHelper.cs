using System.Threading.Tasks;

namespace Vendo.Core.Helpers
{
    /// <summary>
    /// Asks the user for device permissions; the platform sets <see cref="Current"/> (Android: AndroidPermissionsHelper).
    /// </summary>
    public abstract class PermissionsHelper
    {
        public static PermissionsHelper Current { get; set; }

        public abstract Task<PermissionsResult> RequestPermissions(params SystemPermissions[] permissions);

        public abstract Task<PermissionResult[]> RequestRawPermissions(params SystemPermissions[] permissions);
    }
}
