// Stands in for Xamarin.Forms.Platform.Android.EntryRenderer (Xamarin.Forms.Platform.Android.dll): renders an Entry as an edit text; its keyboard action key completes the entry.
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using ATextView = global::Android.Widget.TextView;

namespace Xamarin.Forms.Platform.Android;

public class EntryRenderer : ViewRenderer<Entry, FormsEditText>, ATextView.IOnEditorActionListener
{
    public EntryRenderer(Context context) : base(context)
    {
    }

    protected override FormsEditText CreateNativeControl() => new FormsEditText(Context);

    protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
    {
        EnsureControl(e.NewElement);
        base.OnElementChanged(e);
    }

    bool ATextView.IOnEditorActionListener.OnEditorAction(ATextView v, ImeAction actionId, KeyEvent e)
    {
        ((IEntryController)Element)?.SendCompleted();
        return true;
    }
}
