// Stand-in for ZXing.Net.Mobile.Forms' Android permission relay (not served by any package registry), called by
// 013's activity with the answer to a permission request. The grant results are taken as an array of any type
// (Android's Permission values), so that this library needs no Android assembly. The stand-in scanner asks for
// no permission of its own (the app asks for the camera first), so an answer completes nothing here; it is kept
// for whoever reads it.
namespace ZXing.Net.Mobile.Forms.Android
{
    public static class PermissionsHandler
    {
        public static int LastRequestCode { get; private set; }

        public static string[] LastPermissions { get; private set; }

        public static void OnRequestPermissionsResult<TPermission>(int requestCode, string[] permissions, TPermission[] grantResults)
        {
            LastRequestCode = requestCode;
            LastPermissions = permissions;
        }
    }
}
