// Stands in for Android.Content.IntentFilter (Mono.Android): the actions a broadcast receiver listens to.
using System.Collections.Generic;

namespace Android.Content;

public class IntentFilter : Java.Lang.Object
{
    private readonly List<string> _actions = new();

    public IntentFilter(string action)
    {
        _actions.Add(action);
    }

    public void AddAction(string action) => _actions.Add(action);

    public bool HasAction(string action) => _actions.Contains(action);
}
