/*
 * Lays out a date range editor as one horizontal row: a start date editor, an end date editor and
 * an expand icon button, added in that order so they appear left to right. The three children are
 * exposed as properties for other code to wire up, and the constructor only arranges and styles
 * them.
 */
using FenraNix.UI.Controls;
using FenraNix.UI.Styles;
using FenraNix.UI.XamForms.Controls.Common;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Editors
{
    using Thickness = Xamarin.Forms.Thickness;

    internal class DateRangeEditControlCore : StackLayout, IControl
    {
        public IControlVisualController VisualController { get; }
        public DateEditControl StartDateControl { get; }
        public DateEditControl EndDateControl { get; }
        public ImageButtonControl RangePickerButton { get; }

        public DateRangeEditControlCore()
        {
            VisualController = new XamFormsControlInfo(this);
            
            Orientation = StackOrientation.Horizontal;
            // iOS gets no gap between the children, and other platforms get 15 units.
            Spacing = XamFormsPlatform.Instance.Type == XamFormsPlatformType.Ios ? 0 : 15;

            StartDateControl = new DateEditControl { HorizontalOptions = LayoutOptions.Start };
            Children.Add(StartDateControl);
            
            EndDateControl = new DateEditControl { HorizontalOptions = LayoutOptions.Start };
            Children.Add(EndDateControl);

            RangePickerButton = new ImageButtonControl
            {
                ForceColor = UIStyleManager.PrimaryTextColor,
                Icon = UIPlatformIcons.ExpandMore,
                Margin = new Thickness(0, 0, 0, XamFormsPlatform.Instance.Type == XamFormsPlatformType.Ios ? 10 : 0)
            };
            Children.Add(RangePickerButton);
        }
    }
}
