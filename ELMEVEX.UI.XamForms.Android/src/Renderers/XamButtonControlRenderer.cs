/*
 * Renders Xamarin.Forms buttons on Android with a background tint and one compound-drawable icon.
 * When the element is attached, both are applied; later, a property change named "Color" or
 * "Image" reapplies only the matching one. Under the material dark theme the tint comes from the
 * theme background color, not from the element. The floating action button subclass changes only
 * the fallback icon color.
 */
using A = Android;
using ELMEVEX.Drawing;
using Xamarin.Forms.Platform.Android;
using ELMEVEX.UI.XamForms.Styles;
using ELMEVEX.UI.XamForms.Controls.Common;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
    public class XamButtonControlRenderer : ButtonRenderer
    {
        public XamButtonControlRenderer(A.Content.Context context) : base(context) { }

        protected override A.Widget.Button CreateNativeControl()
        {
            return base.CreateNativeControl();
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            base.OnElementChanged(e);
            // Both updates cast Element and touch Control, so they run only once both exist; on
            // detach NewElement is null and Element is too.
            if (Control == null || Element == null) return;

            UpdateColor();
            UpdateImage();
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // The names are matched as string literals, so only properties named exactly "Color"
            // or "Image" trigger a refresh.
            if (e.PropertyName == "Color")
                UpdateColor();
            else if (e.PropertyName == "Image")
                UpdateImage();
        }

        private void UpdateColor()
        {
            // Element is cast to ButtonControl, so any other Button type throws
            // InvalidCastException here.
            var color = UIPlatform.Current.ThemeManager.CurrentTheme is XamMaterialDarkTheme ? UIStyleManager.BackgroundColor : ((ButtonControl)Element).Color;
            // A default color leaves whatever tint the control already has in place.
            if (!color.IsDefault)
                Control.BackgroundTintList = A.Content.Res.ColorStateList.ValueOf(color.ToAndroidColor());
        }

        protected virtual void UpdateImage()
        {
            var controlElement = (ButtonControl)Element;
            // The icon follows the button's text color; when that is default, the
            // GetDefaultImageColor hook supplies the color instead.
            var color = Element.TextColor;
            if (color.IsDefault)
                color = XamFormsTypesConverter.ToColor(GetDefaultImageColor());

            var image = RendererHelper.GetIcon(Context, controlElement.Image, Element.Image, color, 24);
            var cl = Element.ContentLayout;
            var position = cl.Position;

            // Spacing is truncated to whole pixels, so 6.8 becomes 6.
            Control.CompoundDrawablePadding = (int)cl.Spacing;
            Control.SetPadding(0, 0, 0, 0);
            // Only the slot that matches Position receives the icon, and the other three get null,
            // which also clears an icon left at an earlier position.
            Control.SetCompoundDrawablesWithIntrinsicBounds(
                position == Xamarin.Forms.Button.ButtonContentLayout.ImagePosition.Left ? image : null,
                position == Xamarin.Forms.Button.ButtonContentLayout.ImagePosition.Top ? image : null,
                position == Xamarin.Forms.Button.ButtonContentLayout.ImagePosition.Right ? image : null,
                position == Xamarin.Forms.Button.ButtonContentLayout.ImagePosition.Bottom ? image : null
                );
        }

        protected virtual UI.StyleColor GetDefaultImageColor() => UIStyleManager.SecondaryTextColor;
    }
	
	public class XamFloatingActionButtonControlRenderer : XamButtonControlRenderer
	{
		/// <summary>
		/// Hides the base Element with a typed view; the cast through object compiles between
		/// unrelated types but throws if the element is not a FloatingActionButtonControl.
		/// </summary>
		public new FloatingActionButtonControl Element => (FloatingActionButtonControl)(object)base.Element;

		public XamFloatingActionButtonControlRenderer(A.Content.Context context) : base(context) { }
		/// <summary>
		/// The floating button's icon falls back to the primary text color instead of the secondary
		/// one.
		/// </summary>
		protected override UI.StyleColor GetDefaultImageColor() => UIStyleManager.TextColor;
	}
	
}
