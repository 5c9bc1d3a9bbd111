/*
 * Shows an image-only button whose Icon object is converted into an image source and tinted. The
 * tint comes from ForceColor when it is set, otherwise from Color, otherwise white. ImageButton's
 * Clicked is raised again as Click, and the control always reports itself as icon-only.
 */
using System;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Common;
using FenraNix.UI.Drawing;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Common
{
    using Thickness = Xamarin.Forms.Thickness;

    public class ImageButtonControl : ImageButton, IButtonControl
    {
        private object _image;

        public event EventHandler Click;

        public IControlVisualController VisualController { get; }
        public object Icon
        {
            get => _image;
            set
            {
                // The tint is worked out only when a different icon is assigned. Changing Color or
                // ForceColor afterwards does not recolor the image already shown.
                if (_image != value)
                {
                    _image = value; 
                    // For example, if ForceColor and Color are both left at their defaults, the
                    // next check picks white.
                    var color = !ForceColor.IsDefault ? ForceColor : Color;
                    if (color.IsDefault)
                        color = UIColors.White;

                    Source = XamFormsTypesConverter.ToImage(value, UIIconSize.Standard, XamFormsTypesConverter.ToColor(color));
                }
            }
        }
        // An icon button's caption is its accessibility name (what a screen reader says for it).
        public string Caption { get => AutomationProperties.GetName(this); set => AutomationProperties.SetName(this, value); }
        public UIFont Font { get; set; }
        public UIColor Color { get; set; }
        public UIColor ForceColor { get; set; }

        /// <summary>
        /// These setters ignore the value they are given, so callers cannot switch this button to a
        /// text or icon-on-top layout.
        /// </summary>
        bool IButtonControl.IconOnly { get => true; set { } }
        bool IButtonControl.IconOnTop { get => false; set { } }

        public ImageButtonControl()
        {
            VisualController = new XamFormsControlInfo(this);

            WidthRequest = 24;
            HeightRequest = 24;
            BackgroundColor = Xamarin.Forms.Color.Transparent;
            Aspect = Aspect.AspectFit;
            Padding = new Thickness(0);
            BorderWidth = 0;
            CornerRadius = 0;

            Clicked += (s, e) => Click?.Invoke(s, e);
        }

        #region IButton

        bool IButton.IsEnabled { get => IsEnabled; set => IsEnabled = value; }

        #endregion
    }
}
