/*
 * Switch renderer that shows SwitchEditControl.Text as the native switch label, with a fixed text
 * size of 12. The text is set on attach and on each Text change.
 */
using Android.Content;
using Android.Widget;
using FenraNix.UI.XamForms.Controls.Editors;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
    public class XamSwitchEditControlRenderer : SwitchRenderer
    {
        #region Constructors

        public XamSwitchEditControlRenderer(Context context) : base(context) { }

        #endregion
        #region Methods

        protected override global::Android.Widget.Switch CreateNativeControl()
        {
            var control = base.CreateNativeControl();
            RendererHelper.Adjust(control);
            control.TextSize = 12;
            // This second SetTextColor replaces the theme color set by Adjust above, so the label
            // ends up with the default secondary text color from the material light resource.
            control.SetTextColor(global::Xamarin.Forms.Platform.Android.ColorExtensions.ToAndroid(Color.Default, Xamarin.Forms.Platform.Android.Resource.Color.secondary_text_default_material_light, Context));

            return control;
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Switch> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
                this.UpdateText();
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SwitchEditControl.Text))
                UpdateText();

            base.OnElementPropertyChanged(sender, e);
        }

        /// <summary>
        /// Casts Element to SwitchEditControl, so this works only with that type.
        /// </summary>
        void UpdateText()
        {
            if (Control != null)
                Control.Text = ((SwitchEditControl)Element).Text;
        }

        #endregion
    }
}
