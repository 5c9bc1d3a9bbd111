/*
 * Holds the answers to one request of several permissions and reduces them to one status.
 */
using System.Linq;

namespace Vendo.Core.Helpers
{
    /// <summary>
    /// The answers to a request of several permissions.
    /// </summary>
    public class PermissionsResult
    {
        public PermissionsResult(PermissionResult[] permissions)
        {
            // Null becomes empty; All over no items is true, so Status then reads Granted.
            Permissions = permissions ?? new PermissionResult[0];
        }

        public PermissionResult[] Permissions { get; }

        public PermissionsResultStatus Status => Permissions.All(x => x.Status == PermissionStatus.Granted)
            ? PermissionsResultStatus.Granted
            : PermissionsResultStatus.Denied;
    }
}
