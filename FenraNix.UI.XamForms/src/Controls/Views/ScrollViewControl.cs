/*
 * A ScrollView exposed as IScrollViewControl. Replacing its content through the interface scrolls
 * back to the top-left. AutoScrollMinWidth and AutoScrollMinHeight are only stored.
 */
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Views;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Views
{
	public class ScrollViewControl : ScrollView, IScrollViewControl
	{
		public object Tag { get; set; }
		object IContentControl.Content
		{
			get => Content;
			set
			{
				// Reassigning the same instance keeps the scroll position, and a value that is not
				// a View makes the cast throw InvalidCastException.
				if (!ReferenceEquals(Content, value))
				{
					Content = (View)value;
					ResetScroll();
				}
			}
		}

		public double AutoScrollMinWidth { get; set; }
		public double AutoScrollMinHeight { get; set; }


		public ScrollViewControl()
		{
			VisualController = new XamFormsControlInfo(this);
		}


		#region IUIScrollView

		public IControlVisualController VisualController { get; protected set; }

		/// <summary>
		/// Scrolls without animation; errors are ignored because nothing awaits this method.
		/// </summary>
		private async void ResetScroll()
		{
			try
			{
				await ScrollToAsync(0, 0, false);
			}
			catch
			{
				// ignored
			}
		}

		#endregion
	}
}
