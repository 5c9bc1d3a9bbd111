// Stands in for the Android.App enums (Mono.Android) that 006 and 013 name, with Android's values.
namespace Android.App;

public enum Result
{
    Canceled = 0,
    Ok = -1,
    FirstUser = 1,
}

public enum DialogButtonType
{
    Positive = -1,
    Negative = -2,
    Neutral = -3,
}
