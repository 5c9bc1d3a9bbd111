/*
 * Android editor renderer that gives the native text box the shared typeface, size and padding
 * when it is created. It reapplies the shared text color scheme when the element is set and
 * whenever the element's TextColor changes.
 */
using Xamarin.Forms.Platform.Android;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
	public class XamTextAreaEditControlRenderer : EditorRenderer
    {
        public XamTextAreaEditControlRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        protected override FormsEditText CreateNativeControl()
        {
            var view = base.CreateNativeControl();
            RendererHelper.Adjust(view);
            return view;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Editor> e)
        {
            base.OnElementChanged(e);
            RendererHelper.UpdateColors(Control, Element);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Only TextColor changes rebuild the colors; all other properties are handled by the
            // base renderer alone.
            if (e.PropertyName == "TextColor")
                RendererHelper.UpdateColors(Control, Element);
        }
    }
}
