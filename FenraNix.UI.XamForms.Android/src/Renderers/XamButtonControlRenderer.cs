/*
 * Material button renderer that paints the native background from ButtonControl.Color, falling
 * back to the theme primary color when that color is default. Color and image are pushed on attach
 * and again when their properties change. Images go through an overridable hook, and the fallback
 * colors are virtual so subclasses can replace them.
 */
using System.ComponentModel;
using FenraNix.UI;
using FenraNix.UI.Styles;
using FenraNix.UI.XamForms.Controls.Common;
using Xamarin.Forms.Material.Android;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
    public class XamButtonControlRenderer : MaterialButtonRenderer
    {
        #region Constructors

        public XamButtonControlRenderer(global::Android.Content.Context context) : base(context) { }

        #endregion
        #region Methods

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            base.OnElementChanged(e);

            // There is nothing to style unless both a native view and an element are present.
            if (Control == null || Element == null)
                return;

            this.UpdateColor();
            this.UpdateImage();
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == nameof(ButtonControl.Color))
                UpdateColor();
            else if (e.PropertyName == nameof(ButtonControl.ImageSource))
                UpdateImage();
        }

        /// <summary>
        /// Assumes Element is a ButtonControl; any other Button type fails the cast.
        /// </summary>
        private void UpdateColor()
        {
            var color = ((ButtonControl)Element).Color;
            if (color.IsDefault)
                color = this.GetDefaultBackGroundColor();

            Control.SetBackgroundColor(color.ToAndroidColor());
        }

        /// <summary>
        /// Empty hook, called on attach and on ImageSource changes; subclasses render the image
        /// here.
        /// </summary>
        protected virtual void UpdateImage() { }

        protected virtual UIColor GetDefaultImageColor() => UIStyleManager.SecondaryTextColor;
        protected virtual UIColor GetDefaultBackGroundColor() => UIStyleManager.PrimaryColor;
        protected virtual UIColor GetDefaultTextColor() => UIStyleManager.TextColor;

        #endregion
    }
}
