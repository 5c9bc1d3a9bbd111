using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Views
{
    /// <summary>
    /// An image drawn in a circle (the platform renderer clips it and paints the fill and the border).
    /// </summary>
    public class CircleImageViewControl : ImageViewControl
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CircleImageViewControl), Color.White);
        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(nameof(BorderThickness), typeof(float), typeof(CircleImageViewControl), 0f);
        public static readonly BindableProperty FillColorProperty = BindableProperty.Create(nameof(FillColor), typeof(Color), typeof(CircleImageViewControl), Color.Transparent);

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }
        public float BorderThickness
        {
            get => (float)GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }
        public Color FillColor
        {
            get => (Color)GetValue(FillColorProperty);
            set => SetValue(FillColorProperty, value);
        }
        public double Size
        {
            get => WidthRequest;
            set
            {
                WidthRequest = value;
                HeightRequest = value;
            }
        }

        public CircleImageViewControl()
        {
            Aspect = Aspect.AspectFill;
        }
    }
}
