// Stands in for the Android.Content.PM enums (Mono.Android) that 013 names, with Android's values.
using System;

namespace Android.Content.PM;

public enum Permission
{
    Denied = -1,
    Granted = 0,
}

[Flags]
public enum ConfigChanges
{
    Orientation = 128,
    ScreenSize = 1024,
}

public enum LaunchMode
{
    Multiple = 0,
    SingleTop = 1,
    SingleTask = 2,
    SingleInstance = 3,
}
