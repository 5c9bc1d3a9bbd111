// Stands in for Firebase.Messaging.RemoteMessage (Xamarin.Firebase.Messaging): a push message's data.
using System.Collections.Generic;

namespace Firebase.Messaging;

public sealed class RemoteMessage : Java.Lang.Object
{
    public RemoteMessage(IDictionary<string, string> data)
    {
        Data = data;
    }

    public IDictionary<string, string> Data { get; }
}
