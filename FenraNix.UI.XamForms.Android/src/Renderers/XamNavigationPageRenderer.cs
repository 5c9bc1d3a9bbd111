/*
 * Android navigation page renderer that paints its background from the style manager and takes
 * over the toolbar's navigation button. After every layout pass and configuration change, it reads
 * the base renderer's private toolbar through reflection. It clears the previous registration and
 * registers itself as the toolbar's click listener. A click pops the navigation stack, unless the
 * current page handles the back press itself. At the stack root inside a master-detail page, a
 * click opens the master pane instead.
 */
using System.Diagnostics;
using System.Reflection;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Java.Interop;
using FenraNix.UI.Styles;
using FenraNix.UI.XamForms;
using FenraNix.UI.XamForms.Controls.Panels;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using XPlatform = Xamarin.Forms.Platform.Android.AppCompat.NavigationPageRenderer;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
	public class XamNavigationPageRenderer : XPlatform, global::Android.Views.View.IOnClickListener
	{
		/// <summary>
		/// The toolbar obtained through reflection is kept so that its listener can be cleared
		/// later; it is null whenever nothing is registered.
		/// </summary>
		private object _toolbar;

		public XamNavigationPageRenderer(Context context) : base(context)
		{
		}

        protected override void OnElementChanged(ElementChangedEventArgs<NavigationPage> e)
		{
			base.OnElementChanged(e);

			if (e.OldElement != null || Element == null)
				return;

			this.SetBackgroundColor(XamFormsTypesConverter.ToColor(UIStyleManager.BackgroundColor).ToAndroid());
		}

		protected override void OnConfigurationChanged(Configuration newConfig)
		{
			base.OnConfigurationChanged(newConfig);
			UpdateBackButton();
		}

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			base.OnLayout(changed, l, t, r, b);
			UpdateBackButton();
		}

		private void UpdateBackButton()
		{
			// Clearing first removes the listener from the previously found toolbar before the
			// current toolbar is looked up again.
			DetachBackButton();
			AttachBackButton();
		}
		private void AttachBackButton()
		{
			try
			{
				// If the private field does not exist, the result is null and nothing is
				// registered; other reflection failures are only written to the debug output.
				var field = typeof(XPlatform).GetField("_toolbar", BindingFlags.Instance | BindingFlags.NonPublic);
				_toolbar = field?.GetValue(this);

				if (_toolbar != null)
					_toolbar.GetType().GetMethod("SetNavigationOnClickListener").Invoke(_toolbar, new object[] { this });
			}
			catch (System.Exception e)
			{
				System.Diagnostics.Debug.WriteLine("Can't get toolbar with error: " + e.Message);
			}
		}
		private void DetachBackButton()
		{
			if (_toolbar != null)
			{
				_toolbar.GetType().GetMethod("SetNavigationOnClickListener").Invoke(_toolbar, new object[] { null });
				_toolbar = null;
			}
		}

		void global::Android.Views.View.IOnClickListener.OnClick(global::Android.Views.View v)
		{
            // A depth greater than 1 means there is a page to pop. If a ContentPageControl returns
            // true from its back handler, the pop is skipped.
            if (Element.StackDepth > 1)
            {
				if (Element.CurrentPage is ContentPageControl p && p.OnNavigationBackButtonPressed())
                    return;

				Element.PopAsync();
            }
			else if (((Element)Element).Parent is MasterDetailPage p3)
				p3.IsPresented = true;
		}

		protected override void Dispose(bool disposing)
		{
			// The listener is removed when the renderer is disposed, so the toolbar no longer
			// refers to this renderer.
			if (disposing)
				DetachBackButton();

			base.Dispose(disposing);
		}
	}
}
