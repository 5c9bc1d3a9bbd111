// Stands in for the Android.Views.InputMethods enums (Mono.Android), with Android's values.
namespace Android.Views.InputMethods;

public enum HideSoftInputFlags
{
    None = 0,
}

public enum ImeAction
{
    ImeNull = 0,
    Go = 2,
    Search = 3,
    Send = 4,
    Next = 5,
    Done = 6,
}
