// Stands in for Android.App.IntentFilterAttribute (Mono.Android): the actions a manifest component answers.
using System;

namespace Android.App;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
public sealed class IntentFilterAttribute : Attribute
{
    public IntentFilterAttribute(string[] actions)
    {
        Actions = actions;
    }

    public string[] Actions { get; }
}
