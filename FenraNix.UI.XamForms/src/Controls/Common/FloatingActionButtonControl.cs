/*
 * Builds a circular floating action button by placing an ImageButtonControl inside a rounded,
 * shadowed Frame. Icon and Caption read and write straight through to the inner button. A tap on
 * the inner button is raised again as this control's Click.
 */
using System;
using FenraNix.UI.Controls;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Common
{
    using Thickness = Xamarin.Forms.Thickness;

    public class FloatingActionButtonControl : Frame, IButton
    {
        private readonly ImageButtonControl _image;

        public IControlVisualController VisualController { get; }
        public event EventHandler Click;

        public object Icon
        {
            get => _image.Icon;
            set => _image.Icon = value;
        }
        public string Caption { get => _image.Caption; set => _image.Caption = value; }
        public UIColor Color { get; set; }

        public double Size
        {
            get => WidthRequest;
            // Setting both width and height keeps the frame square; the getter reports only the
            // width.
            set => WidthRequest = HeightRequest = value;
        }

        public FloatingActionButtonControl()
        {
            VisualController = new XamFormsControlInfo(this);

            _image = new ImageButtonControl();
            // The event is raised again with this control as the sender, so handlers see the
            // floating button rather than the inner image.
            _image.Click += (s, e) => Click?.Invoke(this, EventArgs.Empty);
            Content = _image;

            Size = 56;
            // This is half of the default size of 56, so the square frame draws as a circle. With
            // 16 padding on each side, 56 − 32 leaves 24, which matches the inner button's default
            // size.
            CornerRadius = 28;
            Padding = new Thickness(16);
            IsClippedToBounds = true;

            HorizontalOptions = LayoutOptions.Center;
            VerticalOptions = LayoutOptions.Center;
            HasShadow = true;
        }

        #region IButton

        bool IButton.IsEnabled { get => IsEnabled; set => IsEnabled = value; }

        #endregion
    }
}
