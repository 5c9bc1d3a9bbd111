/*
 * Android renderer for the stack list that creates a touch gesture recognizer for each new
 * element. It stores the recognizer in a bindable property, where the stack list's cell renderers
 * read it in order to forward their touches.
 */
using Android.Content;
using ELMEVEX.UI.XamForms.Android.Utils;
using FenraNix.UI.XamForms.Controls.Grids;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
	public class XamStackListViewControlRenderer : VisualElementRenderer<ListStackViewControl>
	{
		/// <summary>
		/// This property is separate from the list renderer's property of the same name; the cell
		/// renderers look it up through this class.
		/// </summary>
		internal static readonly BindableProperty AndroidTouchGestureRecognizerProperty = BindableProperty.Create("AndroidTouchGestureRecognizer", typeof(AndroidTouchGestureRecognizer), typeof(global::Android.Views.View));

		public XamStackListViewControlRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<ListStackViewControl> e)
		{
			base.OnElementChanged(e);

			if (e.NewElement != null)
			{
				var element = e.NewElement;
				element.SetValueFromRenderer(AndroidTouchGestureRecognizerProperty, new AndroidTouchGestureRecognizer(element));
			}
		}
	}
}
