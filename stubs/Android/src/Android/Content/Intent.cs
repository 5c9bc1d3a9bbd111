// Stands in for Android.Content.Intent (Mono.Android): an action or an activity class, flags, a type and extras.
// ComponentType (the activity class of an explicit intent) is what the host launches.
using System;
using System.Collections.Generic;

namespace Android.Content;

public class Intent : Java.Lang.Object
{
    public const string ActionView = "android.intent.action.VIEW";
    public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
    public const string ExtraEmail = "android.intent.extra.EMAIL";
    public const string ExtraCc = "android.intent.extra.CC";
    public const string ExtraBcc = "android.intent.extra.BCC";
    public const string ExtraSubject = "android.intent.extra.SUBJECT";
    public const string ExtraText = "android.intent.extra.TEXT";
    public const string ExtraStream = "android.intent.extra.STREAM";
    public const string ActionGetContent = "android.intent.action.GET_CONTENT";

    private readonly Dictionary<string, object> _extras = new();

    public Intent()
    {
    }

    public Intent(string action)
    {
        Action = action;
    }

    public Intent(string action, Android.Net.Uri uri)
    {
        Action = action;
        Data = uri;
    }

    /// <summary>
    /// The package context is ignored here, while Android builds the component from its package and
    /// the class.
    /// </summary>
    public Intent(Context packageContext, Type type)
    {
        ComponentType = type;
    }

    public string Action { get; set; }
    public Android.Net.Uri Data { get; set; }
    public string Type { get; set; }
    public ActivityFlags Flags { get; set; }
    public Type ComponentType { get; }
    public IReadOnlyDictionary<string, object> ExtraValues => _extras;

    public Intent AddFlags(ActivityFlags flags)
    {
        Flags |= flags;
        return this;
    }

    public Intent SetAction(string action)
    {
        Action = action;
        return this;
    }

    /// <summary>
    /// Data set earlier is kept here, while Android's SetType clears it.
    /// </summary>
    public Intent SetType(string type)
    {
        Type = type;
        return this;
    }

    public Intent SetDataAndType(Android.Net.Uri data, string type)
    {
        Data = data;
        Type = type;
        return this;
    }

    public Intent PutExtra(string name, string value) => Put(name, value);
    public Intent PutExtra(string name, string[] value) => Put(name, value);
    public Intent PutExtra(string name, bool value) => Put(name, value);
    public Intent PutExtra(string name, int value) => Put(name, value);
    public Intent PutExtra(string name, Java.Lang.ICharSequence value) => Put(name, value);
    public Intent PutExtra(string name, Android.OS.IParcelable value) => Put(name, value);
    public Intent PutParcelableArrayListExtra(string name, IList<Android.OS.IParcelable> value) => Put(name, value);

    public string GetStringExtra(string name) => _extras.TryGetValue(name, out var value) ? value as string : null;
    public Java.Lang.Object GetParcelableExtra(string name) => _extras.TryGetValue(name, out var value) ? value as Java.Lang.Object : null;

    private Intent Put(string name, object value)
    {
        _extras[name] = value;
        return this;
    }

    public override string ToString()
        => $"Intent {{ act={Action} dat={Data} typ={Type} cmp={ComponentType?.FullName} extras={string.Join(", ", _extras.Keys)} }}";
}
