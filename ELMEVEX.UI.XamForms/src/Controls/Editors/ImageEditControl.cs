/*
 * Exposes ImageViewControl's image as an editor value. ValueProperty is the same bindable property
 * as ImageProperty, and every change of Image raises ValueChanged. RequiredSize sets width and
 * height together; ReadOnly is only stored, defaulting to true.
 */
using System;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Editors;
using FenraNix.UI.XamForms.Controls.Common;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Controls.Editors
{
    /// <summary>
    /// An image whose value is an icon or an image (shown in the given color and size), bindable through ValueProperty.
    /// </summary>
    public class ImageEditControl : ImageViewControl, IImageEditControl
    {
        public static readonly BindableProperty ValueProperty = ImageProperty;

        private bool m_readOnly = true;

        public ImageEditControl()
        {
            PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == ImageProperty.PropertyName)
                    ValueChanged?.Invoke(this, EventArgs.Empty);
            };
        }

        public event EventHandler ValueChanged;

        public object Value
        {
            get { return Image; }
            set { Image = value; }
        }

        public int RequiredSize
        {
            // Reads back WidthRequest truncated to int, so an unset request of -1 reads as -1.
            get { return (int)WidthRequest; }
            set
            {
                WidthRequest = value;
                HeightRequest = value;
            }
        }

        public bool ReadOnly
        {
            get { return m_readOnly; }
            set { m_readOnly = value; }
        }
    }
}
