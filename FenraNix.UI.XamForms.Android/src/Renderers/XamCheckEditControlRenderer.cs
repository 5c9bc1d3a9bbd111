/*
 * Renders CheckEditControl as a native Android CheckBox and keeps the two in step in both
 * directions. Changes to Value and Text on the element are pushed into the CheckBox. User taps
 * come back through this renderer, which is registered as the checked-change listener and writes
 * ValueProperty through SetValueFromRenderer. The listener is attached when the native control is
 * first created and removed on dispose.
 */
using System.ComponentModel;
using Android.Content;
using FenraNix.UI.XamForms.Controls.Editors;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
    public class XamCheckEditControlRenderer : ViewRenderer<CheckEditControl, global::Android.Widget.CheckBox>, global::Android.Widget.CompoundButton.IOnCheckedChangeListener
    {
        #region Constructors

        public XamCheckEditControlRenderer(Context context) : base(context) { }

        #endregion
        #region Methods

        protected override global::Android.Widget.CheckBox CreateNativeControl()
        {
            var control = new global::Android.Widget.CheckBox(Context);
            RendererHelper.Adjust(control);
            return control;
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<CheckEditControl> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // The native CheckBox is made only once. For a later element it is reused, and
                // only Enabled is resynced.
                if (Control == null)
                {
                    var switchControl = this.CreateNativeControl();
                    switchControl.SetOnCheckedChangeListener(this);
                    SetNativeControl(switchControl);
                }
                else
                {
                    Control.Enabled = Element.IsEnabled;
                }

                // Runs after SetNativeControl, so Control is already set when UpdateValue reads it
                // without a null check.
                this.UpdateValue();
                this.UpdateText();
            }
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CheckEditControl.Value))
                UpdateValue();
            else if (e.PropertyName == nameof(CheckEditControl.Text))
                UpdateText();

            base.OnElementPropertyChanged(sender, e);
        }

        /// <summary>
        /// SetValueFromRenderer writes the value back as coming from the renderer. Setting
        /// Control.Checked in UpdateValue also fires this callback, which passes the same state
        /// back to the element.
        /// </summary>
        public void OnCheckedChanged(global::Android.Widget.CompoundButton buttonView, bool isChecked)
        {
            ((IElementController)Element).SetValueFromRenderer(CheckEditControl.ValueProperty, isChecked);
        }

        void UpdateValue()
        {
            Control.Checked = Element.Checked;
        }
        void UpdateText()
        {
            if (Control != null)
                Control.Text = Element.Text;
        }

        /// <summary>
        /// Clearing the listener stops the CheckBox from calling into this renderer after disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && Control != null)
                Control.SetOnCheckedChangeListener(null);

            base.Dispose(disposing);
        }

        #endregion
    }
}
