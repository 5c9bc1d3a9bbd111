/*
 * Wraps a Xamarin.Forms Image whose Source is rebuilt each time either of two bindable properties
 * changes: the image object or the colour. The icon size is chosen from WidthRequest, and the tint
 * falls back to DefaultColor when Color is default.
 */
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Common;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Common
{
    public class ImageViewControl : Image, IImageViewControl
    {
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(nameof(Image), typeof(object), typeof(ImageViewControl), null, propertyChanged: OnImageChanged);
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(UIColor), typeof(ImageViewControl), UIColor.Default, propertyChanged: OnImageChanged);

        public IControlVisualController VisualController { get; }
        public double PreferredWidth
        {
            get => WidthRequest;
            set => WidthRequest = value;
        }
        public double PreferredHeight
        {
            get => HeightRequest;
            set => HeightRequest = value;
        }
        public object Image
        {
            get => GetValue(ImageProperty);
            set => SetValue(ImageProperty, value);
        }
        /// <summary>
        /// DefaultColor is not bindable, so changing it alone does not rebuild the source; it takes
        /// effect at the next change of Image or Color.
        /// </summary>
        public UIColor DefaultColor { get; set; }
        public UIColor Color
        {
            get => (UIColor)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public ImageViewControl()
        {
            VisualController = new XamFormsControlInfo(this);
            // AspectFit scales the image so all of it stays visible.
            Aspect = Aspect.AspectFit;
        }

        private static void OnImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (ImageViewControl)bindable;
            // A width in the range (0, Small] picks Small and a width in (Small, Standard] picks
            // Standard; a width of zero or less, meaning no width was set, or a larger width picks
            // Large. For example, a width equal to Standard gives Standard.
            var size = control.WidthRequest > 0 && control.WidthRequest <= (int)UIIconSize.Small ? UIIconSize.Small : control.WidthRequest > 0 && control.WidthRequest <= (int)UIIconSize.Standard ? UIIconSize.Standard : UIIconSize.Large;
            var color = control.Color.IsDefault ? control.DefaultColor : control.Color;
            control.Source = XamFormsTypesConverter.ToImage(control.Image, size, color.IsDefault ? (Color?)null : color.ToColor());
        }
    }
}
