// Stands in for Android.Content.ActivityFlags (Mono.Android): the Intent flags 013 sets, with Android's values.
using System;

namespace Android.Content;

[Flags]
public enum ActivityFlags
{
    FromBackground = 0x4,
    ResetTaskIfNeeded = 0x200000,
    ClearTop = 0x4000000,
    NewTask = 0x10000000,
    SingleTop = 0x20000000,
}
