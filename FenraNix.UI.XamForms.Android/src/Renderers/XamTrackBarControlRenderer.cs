/*
 * Renders XamTrackBarControl as an Android SeekBar with SliderRenderer's behaviour.
 * CreateNativeControl returns the base control unchanged.
 */
using Android.Content;
using Android.Widget;
using FenraNix.UI.XamForms.Forms.Editors.Legacy;
using Xamarin.Forms.Platform.Android;
using XControl = FenraNix.UI.XamForms.Forms.Editors.Legacy.XamTrackBarControl;
using XPlatform = Xamarin.Forms.Platform.Android.SliderRenderer;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
    public class XamTrackBarControlRenderer : XPlatform
    {
        public XamTrackBarControlRenderer(Context context) : base(context)
		{
		}

		protected override SeekBar CreateNativeControl()
		{
			return base.CreateNativeControl();
		}
	}
}
