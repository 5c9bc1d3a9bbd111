// Stands in for Android.Provider.MediaStore (Mono.Android): the camera's intent action and its output extra.
namespace Android.Provider;

public static class MediaStore
{
    public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
    public const string ExtraOutput = "output";
}
