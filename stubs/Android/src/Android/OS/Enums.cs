// Stands in for the Android.OS enums and interfaces (Mono.Android) that 006, 009 and 013 name.
namespace Android.OS;

public enum BuildVersionCodes
{
    Kitkat = 19,
    Lollipop = 21,
    M = 23,
    N = 24,
    O = 26,
    P = 28,
    Q = 29,
}

// The token of a window (View.WindowToken).
public interface IBinder
{
}

// A value an Intent can carry in a list extra.
public interface IParcelable
{
}
