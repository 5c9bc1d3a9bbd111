// Stands in for Xamarin.Forms.Platform.Android.AppCompat.MasterDetailPageRenderer (Xamarin.Forms.Platform.Android.dll):
// renders a MasterDetailPage (a drawer layout); SetElement raises OnElementChanged(old, new).
using Android.Content;
using AView = global::Android.Views.View;
using AViewGroup = global::Android.Views.ViewGroup;

namespace Xamarin.Forms.Platform.Android.AppCompat;

public class MasterDetailPageRenderer : AViewGroup, IVisualElementRenderer
{
    public MasterDetailPageRenderer(Context context) : base(context)
    {
    }

    public MasterDetailPage Element { get; private set; }

    VisualElement IVisualElementRenderer.Element => Element;

    AView IVisualElementRenderer.View => this;

    public void SetElement(VisualElement element)
    {
        var oldElement = Element;
        Element = (MasterDetailPage)element;
        OnElementChanged(oldElement, element);
    }

    /// <summary>
    /// The constraints come back as the desired size here; the platform's renderer measures the
    /// view.
    /// </summary>
    public SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint) => new SizeRequest(new Size(widthConstraint, heightConstraint));

    protected virtual void OnElementChanged(VisualElement oldElement, VisualElement newElement)
    {
    }
}
