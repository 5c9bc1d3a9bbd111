// Stands in for Firebase.Messaging.FirebaseMessaging (Xamarin.Firebase.Messaging): the topics this app subscribes to.
using System.Collections.Generic;

namespace Firebase.Messaging;

public sealed class FirebaseMessaging : Java.Lang.Object
{
    private readonly HashSet<string> _topics = new();

    public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

    public void SubscribeToTopic(string topic) => _topics.Add(topic);

    public void UnsubscribeFromTopic(string topic) => _topics.Remove(topic);
}
