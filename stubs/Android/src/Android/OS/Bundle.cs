// Stands in for Android.OS.Bundle (Mono.Android): saved instance state; the host starts every activity without one.
namespace Android.OS;

public class Bundle : Java.Lang.Object
{
}
