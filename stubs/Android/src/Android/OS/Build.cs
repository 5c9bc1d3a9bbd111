// Stands in for Android.OS.Build (Mono.Android): the host plays an Android 10 (API 29) phone.
namespace Android.OS;

public static class Build
{
    public static class VERSION
    {
        public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Q;
    }
}
