// Stands in for Android.Content.BroadcastReceiverAttribute (Mono.Android): the manifest entry of a receiver class.
using System;

namespace Android.Content;

[AttributeUsage(AttributeTargets.Class)]
public sealed class BroadcastReceiverAttribute : Attribute
{
    public bool Enabled { get; set; } = true;

    public bool Exported { get; set; }
}
