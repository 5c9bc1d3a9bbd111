using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Common;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Views
{
    public class ImageViewControl : Image, IImageViewControl
    {
        private object _image;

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
            get => _image;
            set
            {
                if (_image != value)
                {
                    _image = value;
                    Source = XamFormsTypesConverter.ToImage(value, UIIconSize.Large);
                }
            }
        }

        public ImageViewControl()
        {
            VisualController = new XamFormsControlInfo(this);
            Aspect = Aspect.AspectFit;
        }
    }
}
