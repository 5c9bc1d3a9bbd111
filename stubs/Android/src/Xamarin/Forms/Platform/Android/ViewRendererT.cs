// Stands in for Xamarin.Forms.Platform.Android.ViewRenderer<TView, TNativeView> (Xamarin.Forms.Platform.Android.dll):
// a renderer with one native control (Control), set by SetNativeControl.
using Android.Content;
using AView = global::Android.Views.View;

namespace Xamarin.Forms.Platform.Android;

public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
{
    protected ViewRenderer(Context context) : base(context)
    {
    }

    public TNativeView Control { get; private set; }

    protected virtual TNativeView CreateNativeControl() => default;

    protected void SetNativeControl(TNativeView control)
    {
        if (Control != null)
            RemoveView(Control);
        Control = control;
        if (control != null)
            AddView(control);
    }

    // The platform's own renderers make their control when they get their first element.
    internal void EnsureControl(TView newElement)
    {
        if (newElement != null && Control == null)
            SetNativeControl(CreateNativeControl());
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
            Control?.Dispose();
        base.Dispose(disposing);
    }
}
