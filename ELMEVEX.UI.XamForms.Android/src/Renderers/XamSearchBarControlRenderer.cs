/*
 * Search bar renderer that passes the native SearchView to RendererHelper.AdjustSearchBox as soon
 * as it is created, and gives each newly attached element a fixed height request of 50.
 */
using Xamarin.Forms.Platform.Android;
using A = Android;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
    public class XamSearchBarControlRenderer : SearchBarRenderer
    {
        public XamSearchBarControlRenderer(A.Content.Context context) : base(context) { }

        protected override A.Widget.SearchView CreateNativeControl()
        {
            var b = base.CreateNativeControl();
            RendererHelper.AdjustSearchBox(b);
            return b;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.SearchBar> e)
        {
            base.OnElementChanged(e);
            // This overwrites any HeightRequest already set on the element.
            if (e.NewElement != null)
                e.NewElement.HeightRequest = 50;
        }
    }
}
