// Stand-in for Xamarin.Forms.Maps' Android start-up (Xamarin.FormsMaps, not served by any package registry),
// called by 009 StartupActivity. The activity and bundle are taken as object, so that this library needs no
// Android assembly.
namespace Xamarin
{
    public static class FormsMaps
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(object activity, object bundle)
        {
            IsInitialized = true;
        }
    }
}
