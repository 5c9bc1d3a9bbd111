/*
 * Android list renderer that attaches a touch gesture recognizer to each new list element and
 * feeds every dispatched touch to it in dp. When a gesture starts away from both side edges, it
 * asks the enclosing page renderer not to intercept it. When the recognizer reports the touch as
 * handled, the native list never receives it.
 */
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using ELMEVEX.UI.XamForms.Android.Utils;
using FenraNix.Utils;
using FenraNix.UI.XamForms.Controls.Grids;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XLayout = FenraNix.UI.XamForms.Controls.Grids.ListViewControl;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
	public class XamListViewControlRenderer : ListViewRenderer
	{
		/// <summary>
		/// Holds the recognizer for each element; the renderer creates it in OnElementChanged, and
		/// DispatchTouchEvent reads it.
		/// </summary>
		internal static readonly BindableProperty AndroidTouchGestureRecognizerProperty = BindableProperty.Create("AndroidTouchGestureRecognizer", typeof(AndroidTouchGestureRecognizer), typeof(global::Android.Widget.ListView));

		public XamListViewControlRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
		{
			base.OnElementChanged(e);

			if (e.NewElement != null)
			{
				var element = (XLayout)e.NewElement;
				element.SetValueFromRenderer(AndroidTouchGestureRecognizerProperty, new AndroidTouchGestureRecognizer(element));
			}
		}

		public override bool DispatchTouchEvent(MotionEvent touch)
		{
			var element = (XLayout)Element;
			var recognizer = (AndroidTouchGestureRecognizer)element.GetValue(AndroidTouchGestureRecognizerProperty);

			// isFirst is true on Down, false on Up, and null for moves and all other actions.
			var isFirst = touch.ActionMasked == MotionEventActions.Down ? true : touch.ActionMasked == MotionEventActions.Up ? false : (bool?)null;
			// After Down, the recognizer's stored start X is used, so the edge test follows where
			// the gesture began rather than where the finger is now.
			var startX = isFirst == true ? null : recognizer.StartX;

			var touchX = startX ?? RendererHelper.ConvertPixelsToDp(touch.GetX());
			var width = element.Width;

			// The edge zone is 16 units on each side. With a width of 360, a touch at 10 is left
			// for the page, while a touch at 100 blocks the page's interception.
			if (touchX > 16 && touchX + 16 < width)
			    Parent.Recursive(p => p.Parent).OfType<PageRenderer>().FirstOrDefault()?.RequestDisallowInterceptTouchEvent(true);

			// Returning false without calling the base method keeps a handled touch away from the
			// native list.
			if (recognizer.OnTouch(null, isFirst, RendererHelper.ConvertPixelsToDp(touch.GetX()), RendererHelper.ConvertPixelsToDp(touch.GetY())))
			    return false;
			return base.DispatchTouchEvent(touch);
		}
	}
}
