// Stands in for Android.App.ActivityAttribute (Mono.Android): the manifest entry of an activity. The host reads
// NoHistory and LaunchMode from it.
using System;
using Android.Content.PM;

namespace Android.App;

[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public sealed class ActivityAttribute : Attribute
{
    public string Theme { get; set; }
    public string Label { get; set; }
    public string Icon { get; set; }
    public bool MainLauncher { get; set; }
    public bool NoHistory { get; set; }
    public ConfigChanges ConfigurationChanges { get; set; }
    public LaunchMode LaunchMode { get; set; }
}
