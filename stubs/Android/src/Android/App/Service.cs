// Stands in for Android.App.Service (Mono.Android): a background component; it is a Context.
namespace Android.App;

public abstract class Service : Content.Context
{
}
