/*
 * Draws an image in a circle. The border color, border thickness and fill color are bindable
 * properties read by the renderer, and Size sets the width and height requests together so the
 * control stays square.
 */
using ELMEVEX.UI.XamForms.Controls.Editors;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Views
{
    /// <summary>
    /// An image drawn in a circle (the platform renderer clips it and paints the fill and the border).
    /// </summary>
    public class CircleImageViewControl : ImageEditControl
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Xamarin.Forms.Color), typeof(CircleImageViewControl), Xamarin.Forms.Color.White);
        /// <summary>
        /// A thickness of 0 draws no border by default, even though the border color defaults to
        /// white. The fill defaults to transparent.
        /// </summary>
        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(nameof(BorderThickness), typeof(float), typeof(CircleImageViewControl), 0f);
        public static readonly BindableProperty FillColorProperty = BindableProperty.Create(nameof(FillColor), typeof(Xamarin.Forms.Color), typeof(CircleImageViewControl), Xamarin.Forms.Color.Transparent);

        public Xamarin.Forms.Color BorderColor
        {
            get => (Xamarin.Forms.Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }
        public float BorderThickness
        {
            get => (float)GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }
        public Xamarin.Forms.Color FillColor
        {
            get => (Xamarin.Forms.Color)GetValue(FillColorProperty);
            set => SetValue(FillColorProperty, value);
        }
        public double Size
        {
            // The getter reports only WidthRequest, so a HeightRequest set on its own is not
            // reflected here.
            get => WidthRequest;
            set
            {
                WidthRequest = value;
                HeightRequest = value;
            }
        }

        public CircleImageViewControl()
        {
            // AspectFill scales and crops the image to cover the whole square, so the circle shows
            // no empty bands.
            Aspect = Aspect.AspectFill;
        }
    }
}
