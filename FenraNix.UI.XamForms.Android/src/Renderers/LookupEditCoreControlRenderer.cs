/*
 * Entry renderer for lookup editors that keeps the on-screen keyboard from opening. The native
 * edit text is built with ShowSoftInputOnFocus off. After the element attaches, a member named
 * HandleKeyboardOnFocus is cleared by reflection. Theme text coloring comes from
 * XamTextEditControlRenderer.
 */
using Android.Content;
using FenraNix.UI.XamForms.Controls.Editors;
using FenraNix.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Material.Android;
using Xamarin.Forms.Platform.Android;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
    public class LookupEditCoreControlRenderer : XamTextEditControlRenderer
    {
        #region Constructors

        public LookupEditCoreControlRenderer(Context context) : base(context) { }

        #endregion
        #region Methods

        protected override FormsEditText CreateNativeControl()
        {
            var control = base.CreateNativeControl();
            control.ShowSoftInputOnFocus = false;
            return control;
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (Control == null || Element == null)
                return;

            // HandleKeyboardOnFocus
            var field = TypeUtils.GetField(this, "HandleKeyboardOnFocus", true);
            // GetField may return null when no such member exists; the null-conditional call then
            // skips the assignment without error.
            field?.SetValue(this, false);
        }
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
        }

        #endregion
    }
}
