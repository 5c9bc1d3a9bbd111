// Stands in for Android.Manifest (Mono.Android): the permission names 013 asks for.
namespace Android;

public static class Manifest
{
    /// <summary>
    /// Holds only twelve of Android's many permission names; any other Manifest.Permission constant
    /// an app names is absent here.
    /// </summary>
    public static class Permission
    {
        public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
        public const string AccessLocationExtraCommands = "android.permission.ACCESS_LOCATION_EXTRA_COMMANDS";
        public const string ReadContacts = "android.permission.READ_CONTACTS";
        public const string WriteContacts = "android.permission.WRITE_CONTACTS";
        public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
        public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
        public const string ProcessOutgoingCalls = "android.permission.PROCESS_OUTGOING_CALLS";
        public const string Camera = "android.permission.CAMERA";
        public const string Bluetooth = "android.permission.BLUETOOTH";
        public const string BluetoothAdmin = "android.permission.BLUETOOTH_ADMIN";
    }
}
