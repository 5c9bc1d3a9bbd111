// Stands in for Android.OS.PersistableBundle (Mono.Android).
namespace Android.OS;

public sealed class PersistableBundle : Java.Lang.Object
{
}
