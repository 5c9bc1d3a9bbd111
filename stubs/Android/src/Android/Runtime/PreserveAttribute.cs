// Stands in for Android.Runtime.PreserveAttribute (Mono.Android): tells the linker to keep a type; no linker here.
using System;

namespace Android.Runtime;

[AttributeUsage(AttributeTargets.All)]
public sealed class PreserveAttribute : Attribute
{
    public bool AllMembers { get; set; }
}
