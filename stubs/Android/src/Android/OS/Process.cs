// Stands in for Android.OS.Process (Mono.Android): killing the own process ends the app through the host.
namespace Android.OS;

public static class Process
{
    public static int MyPid() => System.Environment.ProcessId;

    public static void KillProcess(int pid)
    {
        if (pid == MyPid())
            Android.Hosting.Host.Exit(0);
    }
}
