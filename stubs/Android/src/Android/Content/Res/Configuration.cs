// Stands in for Android.Content.Res.Configuration and Orientation (Mono.Android).
namespace Android.Content.Res;

public class Configuration : Java.Lang.Object
{
    public Orientation Orientation { get; set; } = Orientation.Portrait;
}

public enum Orientation
{
    Undefined = 0,
    Portrait = 1,
    Landscape = 2,
}
