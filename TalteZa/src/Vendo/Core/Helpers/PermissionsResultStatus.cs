namespace Vendo.Core.Helpers
{
    /// <summary>
    /// The answer to a request of several permissions: granted when each of them is.
    /// </summary>
    public enum PermissionsResultStatus
    {
        Granted,
        Denied
    }
}
