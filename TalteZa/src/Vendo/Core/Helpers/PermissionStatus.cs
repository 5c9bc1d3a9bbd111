namespace Vendo.Core.Helpers
{
    /// <summary>
    /// The answer to one permission request (the values of Android's grant results).
    /// </summary>
    public enum PermissionStatus
    {
        Granted = 0,
        Denied = -1
    }
}
