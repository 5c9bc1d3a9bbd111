/*
 * Picker renderer for combo boxes. It gives the native text field the theme's secondary text color
 * when the field is created, when the element attaches, and whenever TextColor changes.
 */
using Android.Content;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ElementChangedEventArgs = Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Picker>;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
    public class XamComboBoxEditControlRenderer : PickerRenderer
    {
        #region Constructors

        public XamComboBoxEditControlRenderer(Context context) : base(context) { }

        #endregion
        #region Methods

        protected override global::Android.Widget.EditText CreateNativeControl()
        {
            var control = base.CreateNativeControl();
            RendererHelper.Adjust(control);
            return control;
        }

        protected override void OnElementChanged(ElementChangedEventArgs e)
        {
            base.OnElementChanged(e);
            if (Control == null || Element == null)
                return;

            RendererHelper.UpdateColors(Control, Element);
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Runs after base has applied Picker.TextColor, so the theme color replaces the
            // element's own TextColor.
            if (e.PropertyName == nameof(Picker.TextColor))
                RendererHelper.UpdateColors(Control, Element);
        }

        #endregion
    }
}
