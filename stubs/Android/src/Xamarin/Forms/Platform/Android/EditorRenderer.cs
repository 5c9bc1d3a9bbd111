// Stands in for Xamarin.Forms.Platform.Android.EditorRenderer (Xamarin.Forms.Platform.Android.dll): renders an Editor as an edit text.
using Android.Content;

namespace Xamarin.Forms.Platform.Android;

public class EditorRenderer : ViewRenderer<Editor, FormsEditText>
{
    public EditorRenderer(Context context) : base(context)
    {
    }

    protected override FormsEditText CreateNativeControl() => new FormsEditText(Context);

    protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
    {
        EnsureControl(e.NewElement);
        base.OnElementChanged(e);
    }
}
