// Stands in for Android.App.NotificationManager (Mono.Android): the status bar's notifications. Notify posts one under its
// tag and id (replacing the one posted before under them), Cancel takes it away; Posted lists what the user sees.
using System.Collections.Generic;
using System.Linq;

namespace Android.App;

public class NotificationManager : Java.Lang.Object
{
    private static readonly List<(string Tag, int Id, Notification Notification)> s_posted = new();

    public static IReadOnlyList<(string Tag, int Id, Notification Notification)> Posted
    {
        get { lock (s_posted) return s_posted.ToList(); }
    }

    public void Notify(string tag, int id, Notification notification)
    {
        lock (s_posted)
        {
            s_posted.RemoveAll(x => x.Tag == tag && x.Id == id);
            s_posted.Add((tag, id, notification));
        }
    }

    public void Notify(int id, Notification notification) => Notify(null, id, notification);

    public void Cancel(string tag, int id)
    {
        lock (s_posted)
            s_posted.RemoveAll(x => x.Tag == tag && x.Id == id);
    }

    public void Cancel(int id) => Cancel(null, id);
}
