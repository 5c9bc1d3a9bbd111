// Stands in for Android.Runtime.ResourceIdManager (Mono.Android): the app's resource ids are the designer's constants here,
// so there is nothing to update.
namespace Android.Runtime;

public static class ResourceIdManager
{
    public static void UpdateIdValues()
    {
    }
}
