// Stand-in for ZXing.Net.Mobile.Forms' Android start-up (not served by any package registry), called by 013.
namespace ZXing.Net.Mobile.Forms.Android
{
    public static class Platform
    {
        public static bool IsInitialized { get; private set; }

        public static void Init()
        {
            IsInitialized = true;
        }
    }
}
