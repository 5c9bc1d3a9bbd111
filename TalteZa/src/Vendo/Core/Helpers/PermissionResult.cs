namespace Vendo.Core.Helpers
{
    /// <summary>
    /// The answer to one platform permission (<see cref="NativePermission"/>) and the app permission it belongs to.
    /// </summary>
    public class PermissionResult
    {
        public SystemPermissions? Permission { get; set; }

        public string NativePermission { get; set; }

        public PermissionStatus Status { get; set; }
    }
}
