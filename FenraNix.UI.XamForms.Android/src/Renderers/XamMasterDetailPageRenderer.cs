/*
 * Android master-detail page renderer that paints its background with the style manager's
 * background color when it is first attached to an element.
 */
using Android.Content;
using FenraNix.UI.Styles;
using FenraNix.UI.XamForms;
using Xamarin.Forms;
using XPlatform = Xamarin.Forms.Platform.Android.AppCompat.MasterDetailPageRenderer;
using Xamarin.Forms.Platform.Android;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
	internal class XamMasterDetailPageRenderer : XPlatform
	{
		public XamMasterDetailPageRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(VisualElement oldElement, VisualElement newElement)
		{
			base.OnElementChanged(oldElement, newElement);

			// Skips both re-attachment over an existing element and detachment, so only the first
			// attach sets the color.
			if (oldElement != null || newElement == null)
				return;

			this.SetBackgroundColor(XamFormsTypesConverter.ToColor(UIStyleManager.BackgroundColor).ToAndroid());
		}
	}
}
