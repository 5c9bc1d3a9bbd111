// Stands in for Xamarin.Forms.Platform.Android.IVisualElementRenderer (Xamarin.Forms.Platform.Android.dll): a native
// view that renders a Xamarin.Forms element; SetElement attaches it.
using AView = global::Android.Views.View;

namespace Xamarin.Forms.Platform.Android;

public interface IVisualElementRenderer
{
    VisualElement Element { get; }
    AView View { get; }
    void SetElement(VisualElement element);
    SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint);
}
