// Stands in for Xamarin.Forms.Platform.Android.VisualElementRenderer<T> (Xamarin.Forms.Platform.Android.dll): a native
// view group for a Xamarin.Forms element. SetElement raises OnElementChanged and passes the element's property changes
// to OnElementPropertyChanged.
using System;
using System.ComponentModel;
using Android.Content;
using AView = global::Android.Views.View;
using AViewGroup = global::Android.Views.ViewGroup;

namespace Xamarin.Forms.Platform.Android;

public abstract class VisualElementRenderer<TElement> : AViewGroup, IVisualElementRenderer where TElement : VisualElement
{
    protected VisualElementRenderer(Context context) : base(context)
    {
    }

    public event EventHandler<ElementChangedEventArgs<TElement>> ElementChanged;

    public TElement Element { get; private set; }

    VisualElement IVisualElementRenderer.Element => Element;

    AView IVisualElementRenderer.View => this;

    void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

    public void SetElement(TElement element)
    {
        var oldElement = Element;
        if (oldElement != null)
            oldElement.PropertyChanged -= OnElementPropertyChanged;
        Element = element;
        if (element != null)
            element.PropertyChanged += OnElementPropertyChanged;
        OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
    }

    /// <summary>
    /// Nothing is measured here: the view's current width and height, capped by the constraints,
    /// are returned, where the platform measures the view.
    /// </summary>
    public virtual SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint)
        => new SizeRequest(new Size(Math.Min(widthConstraint, Width), Math.Min(heightConstraint, Height)));

    protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) => ElementChanged?.Invoke(this, e);

    protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && Element != null)
            Element.PropertyChanged -= OnElementPropertyChanged;
        base.Dispose(disposing);
    }
}
