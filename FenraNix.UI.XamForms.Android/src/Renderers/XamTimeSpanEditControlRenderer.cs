/*
 * Android time picker renderer that applies the shared typeface, size and padding to the native
 * text field when it is created. It rebuilds the field's text colors when a new element is
 * attached or when TextColor changes.
 */
using Android.Content;
using Android.Widget;
using Xamarin.Forms.Platform.Android;
using XControl = ELMEVEX.UI.XamForms.Controls.Editors.TimeSpanEditControl;
using XPlatform = Xamarin.Forms.Platform.Android.TimePickerRenderer;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
    public class XamTimeSpanEditControlRenderer : XPlatform
    {
        public XamTimeSpanEditControlRenderer(Context context) : base(context)
		{
		}


		protected override EditText CreateNativeControl()
		{
			var view = base.CreateNativeControl();
			RendererHelper.Adjust(view);
			return view;
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.TimePicker> e)
		{
			base.OnElementChanged(e);

            // Colors are built only when there is a new element, because UpdateColors reads the
            // element's TextColor.
            if (e.NewElement != null)
                RendererHelper.UpdateColors(Control, Element);
        }

		protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			// Other property changes go only through the base renderer.
			if (e.PropertyName == "TextColor")
				RendererHelper.UpdateColors(Control, Element);
		}
	}
}
