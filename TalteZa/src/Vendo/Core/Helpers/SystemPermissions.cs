namespace Vendo.Core.Helpers
{
    /// <summary>
    /// The device permissions the app asks for (PermissionsHelper maps each to the platform's own permissions).
    /// </summary>
    public enum SystemPermissions
    {
        Location,
        Camera,
        Phone,
        Bluetooth,
        GetContacts,
        AddContacts,
        ReadContacts,
        WriteContacts,
        GetAttachments,
        AddAttachments,
        ReadExternalStorage,
        WriteExternalStorage
    }
}
