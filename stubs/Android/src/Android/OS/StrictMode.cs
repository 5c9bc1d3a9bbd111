// Stands in for Android.OS.StrictMode (Mono.Android): the VM policy is kept, and checks nothing (there is no VM).
namespace Android.OS;

public static class StrictMode
{
    public static VmPolicy CurrentVmPolicy { get; private set; }

    public static void SetVmPolicy(VmPolicy policy) => CurrentVmPolicy = policy;

    public sealed class VmPolicy : Java.Lang.Object
    {
        public sealed class Builder : Java.Lang.Object
        {
            public VmPolicy Build() => new VmPolicy();
        }
    }
}
