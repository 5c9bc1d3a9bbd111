/*
 * Date picker renderer that applies the theme's secondary text color to the field, like the other
 * editor renderers. It also customizes the date dialog: once the dialog is shown, both dialog
 * buttons are made visible and given a primary-color background.
 */
using Android.App;
using Android.Content;
using Android.Views;
using System.ComponentModel;
using FenraNix.UI.Styles;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
    public class XamDateEditControlRenderer : DatePickerRenderer
    {
        #region Constructors

        public XamDateEditControlRenderer(Context context) : base(context) { }

        #endregion
        #region Methods

        protected override global::Android.Widget.EditText CreateNativeControl()
        {
            var control = base.CreateNativeControl();
            RendererHelper.Adjust(control);
            return control;
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);
            if (Control == null || Element == null)
                return;

            RendererHelper.UpdateColors(Control, Element);
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == nameof(DatePicker.TextColor))
                RendererHelper.UpdateColors(Control, Element);
        }


        protected override DatePickerDialog CreateDatePickerDialog(int year, int month, int day)
        {
            var dialog = base.CreateDatePickerDialog(year, month, day);
            // Dialog buttons are looked up in ShowEvent because GetButton can return null before
            // the dialog is shown; the null checks cover any button that is still absent.
            dialog.ShowEvent += (s, e) =>
            {
                // The pattern match guards against a sender that is not the date dialog.
                if (!(s is DatePickerDialog dp))
                    return;

                var positive = dp.GetButton((int)DialogButtonType.Positive);
                if (positive != null)
                {
                    positive.Visibility = ViewStates.Visible;
                    positive.SetBackgroundColor(UIStyleManager.PrimaryColor.ToAndroidColor());
                }
                var negative = dp.GetButton((int)DialogButtonType.Negative);
                if (negative != null)
                {
                    negative.Visibility = ViewStates.Visible;
                    negative.SetBackgroundColor(UIStyleManager.PrimaryColor.ToAndroidColor());
                }
            };

            // -1 is Android's positive button id. Before showing, the button may not exist yet,
            // hence the null check.
            var positiveButton = dialog.GetButton(-1);
            if (positiveButton != null)
                positiveButton.Visibility = ViewStates.Visible;

            return dialog;
        }

        #endregion
    }
}
