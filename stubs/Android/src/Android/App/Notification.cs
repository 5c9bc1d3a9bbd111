// Stands in for Android.App.Notification and its Builder (Mono.Android): what a posted notification shows and the
// intent that a tap on it sends.
namespace Android.App;

public class Notification : Java.Lang.Object
{
    /// <summary>
    /// Title and Text are properties of this stub only; Android's Notification keeps them in its
    /// extras bundle.
    /// </summary>
    public string Title { get; private set; }

    public string Text { get; private set; }

    public PendingIntent ContentIntent { get; private set; }

    public bool AutoCancel { get; private set; }

    public class Builder : Java.Lang.Object
    {
        private readonly Notification _notification = new();

        /// <summary>
        /// The context is not kept in this stub, unlike Android's builder, which keeps it.
        /// </summary>
        public Builder(Content.Context context)
        {
        }

        public Builder SetContentTitle(string title)
        {
            _notification.Title = title;
            return this;
        }

        public Builder SetContentText(string text)
        {
            _notification.Text = text;
            return this;
        }

        public Builder SetContentIntent(PendingIntent intent)
        {
            _notification.ContentIntent = intent;
            return this;
        }

        public Builder SetAutoCancel(bool autoCancel)
        {
            _notification.AutoCancel = autoCancel;
            return this;
        }

        public Notification Build() => _notification;
    }
}
