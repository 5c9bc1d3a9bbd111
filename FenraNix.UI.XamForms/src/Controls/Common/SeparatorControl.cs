/*
 * Draws a separator as a vertical stack holding an optional small caption above a line one unit
 * high that fills the width. Both colours are read from the style manager once, at construction.
 */
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Common;
using FenraNix.UI.Styles;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Common
{
    public class SeparatorControl : StackLayout, ISeparatorControl
    {
        private readonly Label _caption;

        public IControlVisualController VisualController { get; }
        public string Caption
        {
            get => _caption.Text;
            set
            {
                _caption.Text = value;
                // A null or empty caption hides the label, so it takes no space above the line.
                _caption.IsVisible = !string.IsNullOrEmpty(value);
            }
        }

        public SeparatorControl()
        {
            VisualController = new XamFormsControlInfo(this);
            Spacing = 2;
            _caption = new Label { FontSize = 12, IsVisible = false, TextColor = UIStyleManager.SecondaryTextColor.ToColor() };
            Children.Add(_caption);
            Children.Add(new BoxView { HeightRequest = 1, HorizontalOptions = LayoutOptions.Fill, Color = UIStyleManager.DividerColor.ToColor() });
        }
    }
}
