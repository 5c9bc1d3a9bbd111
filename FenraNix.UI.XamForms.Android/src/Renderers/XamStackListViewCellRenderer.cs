/*
 * Android cell renderer for the stack list. It forwards each touch, in dp and together with its
 * cell element, to the recognizer that the stack list's renderer stored on the parent, and then
 * lets the frame renderer process the touch. It always reports the touch as consumed.
 */
using Android.Content;
using Android.Views;
using ELMEVEX.UI.XamForms.Android.Utils;
using FenraNix.UI.XamForms.Controls.Grids;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XView = FenraNix.UI.XamForms.Controls.Grids.ListStackViewControl.DynamicCell;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
	public class XamStackListViewCellRenderer : FrameRenderer
	{
		public override bool Clickable { get; set; } = true;

		public XamStackListViewCellRenderer(Context context) : base(context)
		{
		}

		public override bool OnTouchEvent(MotionEvent touch)
		{
			var element = (ListStackViewControl)((Xamarin.Forms.Element)Element).Parent;
			var recognizer = (AndroidTouchGestureRecognizer)element.GetValue(XamStackListViewControlRenderer.AndroidTouchGestureRecognizerProperty);

			var isFirst = touch.ActionMasked == MotionEventActions.Down ? true : touch.ActionMasked == MotionEventActions.Up ? false : (bool?)null;

			// The recognizer is null when the parent's renderer has not stored one, and the
			// forwarding is then skipped.
			recognizer?.OnTouch(Element, isFirst, RendererHelper.ConvertPixelsToDp(touch.GetX()), RendererHelper.ConvertPixelsToDp(touch.GetY()));

			var result = base.OnTouchEvent(touch);

			// Returning true whatever the base result was keeps the rest of the gesture coming to
			// this view after Down.
			return true;
		}
	}
}
