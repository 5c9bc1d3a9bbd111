/*
 * Adapts a Xamarin.Forms Button to the framework's IButtonControl. Caption, icon, font, colour and
 * layout values are kept in fields and pushed into the Button's own properties, and the Button's
 * Clicked event is raised again as Click. The setters depend on each other: setting Color
 * re-applies the icon so that it gets tinted again, and setting IconOnly re-applies the caption.
 */
using System;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Common;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Common
{
    public class ButtonControl : Button, IButtonControl
    {
        /// <summary>
        /// This bindable property only changes BackgroundColor; it is separate from Color, which
        /// sets the text colour and the icon tint.
        /// </summary>
        public static readonly BindableProperty ColorProperty = BindableProperty.Create("ButtonColor", typeof(Color), typeof(ButtonControl), Xamarin.Forms.Color.Default, propertyChanged: (b, o, n) => ((ButtonControl)b).BackgroundColor = (Color)n);

        private object _icon;
        private UIFont _font;
        private UIColor _color;
        private bool _iconOnly;
        private bool _iconOnTop;
        private string _caption;

        public event EventHandler Click;

        public IControlVisualController VisualController { get; }
        public object Icon
        {
            get => _icon;
            set
            {
                _icon = value;
                // The icon is drawn at the standard size and tinted with the current colour; a
                // default colour leaves it untinted.
                ImageSource = XamFormsTypesConverter.ToImage(value, UIIconSize.Standard, _color.IsDefault ? (Color?)null : _color.ToColor());
            }
        }
        public string Caption
        {
            get => _caption;
            set
            {
                _caption = value;
                // The caption stays in the field even while it is hidden, so turning IconOnly off
                // brings the text back.
                Text = _iconOnly ? null : value;
            }
        }
        public UIFont Font
        {
            get => _font;
            set
            {
                _font = value;
                var font = value.ToFont();
                FontFamily = font.FontFamily;
                FontSize = font.FontSize;
                FontAttributes = font.FontAttributes;
            }
        }
        public UIColor Color
        {
            get => _color;
            set
            {
                _color = value;
                TextColor = value.IsDefault ? Xamarin.Forms.Color.Default : value.ToColor();
                // Re-applies the stored icon so that it picks up the new tint.
                Icon = _icon;
            }
        }
        public bool IconOnly
        {
            get => _iconOnly;
            set
            {
                _iconOnly = value;
                Caption = _caption;
            }
        }
        public bool IconOnTop
        {
            get => _iconOnTop;
            set
            {
                _iconOnTop = value;
                // The second argument, 8, is the spacing between image and text.
                ContentLayout = new ButtonContentLayout(value ? ButtonContentLayout.ImagePosition.Top : ButtonContentLayout.ImagePosition.Left, 8);
            }
        }

        public ButtonControl()
        {
            VisualController = new XamFormsControlInfo(this);
            // Click is raised with this control as the sender.
            Clicked += (s, e) => Click?.Invoke(this, e);
        }
    }
}
