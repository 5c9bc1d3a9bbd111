/*
 * Shows an ImageEditControl's Value in the native ImageView. The value is converted to an image at
 * a size taken from HeightRequest, then to an Android drawable tinted with the control's Color. If
 * that conversion gives a drawable, it is set on the view directly. Otherwise the image is
 * assigned to the Forms Source, and the base ImageRenderer displays it. Updates run on attach and
 * whenever Value, Color or RequiredSize change.
 */
using A = Android;
using Xamarin.Forms.Platform.Android;
using ELMEVEX.UI.XamForms.Controls.Editors;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
    public class XamImageControlRenderer : ImageRenderer
    {
        public XamImageControlRenderer(A.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Image> e)
        {
            base.OnElementChanged(e);
            if (Control == null || Element == null) return;

            // The old element's Value is passed so that re-binding to an equal value skips the
            // reload.
            UpdateImage(((e.OldElement as ImageEditControl)?.Value));
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (Control == null || Element == null) return;

            switch (e.PropertyName)
            {
                case nameof(ImageEditControl.Value):
                case nameof(ImageEditControl.Color):
                case nameof(ImageEditControl.RequiredSize):
                    // Passing null forces a rebuild even when the value itself is unchanged, for
                    // example after a Color change.
                    UpdateImage(null);
                    break;
            }
        }

        private void UpdateImage(object oldValue)
        {
            var controlElement = (ImageEditControl)Element;
            var imageValue = controlElement.Value;
            // Only a non-null old value that equals the new one short-circuits.
            if (oldValue != null && object.Equals(imageValue, oldValue))
                return;
            if (imageValue == null)
            {
                // A null value clears both the Forms Source and the native drawable.
                controlElement.Source = null;
                Control.SetImageDrawable(null);
                return;
            }
            // HeightRequest is truncated to an int and used as the icon size, so a request of 32.5
            // gives size 32.
            var size = (Drawing.IconSize)(int)Element.HeightRequest;
            var image = XamFormsTypesConverter.ToImage(imageValue, size);
            var androidImage = XamAndroidTypesConverter.ToAndroidImage(image, size, XamFormsTypesConverter.ToColor(controlElement.Color));

            if (androidImage != null)
            {
                // Source is cleared so that only the drawable set directly on the view supplies
                // the image.
                controlElement.Source = null;
				// With an explicit height the icon is centered at its own size; with no height
				// (HeightRequest of 0 or less) it is scaled to fit.
				Control.SetScaleType(Element.HeightRequest > 0 ? A.Widget.ImageView.ScaleType.Center : A.Widget.ImageView.ScaleType.FitCenter);
                Control.SetImageDrawable(androidImage);
            }
            else
                controlElement.Source = image;
        }
    }
}
