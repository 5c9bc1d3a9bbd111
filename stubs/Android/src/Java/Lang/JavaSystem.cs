// Stands in for Java.Lang.JavaSystem (Mono.Android): Exit ends the app through the host (Android.Hosting.Host.Exit).
namespace Java.Lang;

public static class JavaSystem
{
    public static void Exit(int status) => Android.Hosting.Host.Exit(status);
}
