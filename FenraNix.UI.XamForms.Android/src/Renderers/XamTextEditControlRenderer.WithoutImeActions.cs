/*
 * Entry renderer that serves as the base for the lookup and numeric editors. It colors the native
 * edit text with the theme's secondary text color when the text is created, when the element
 * attaches, and after every TextColor change.
 */
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using FenraNix.UI.XamForms.Controls.Editors;
using Xamarin.Forms;
using Xamarin.Forms.Material.Android;
using Xamarin.Forms.Platform.Android;
using ElementChangedEventArgs = Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Entry>;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
    public class XamTextEditControlRenderer : EntryRenderer
    {
        #region Constructors

        public XamTextEditControlRenderer(Context context) : base(context) { }

        #endregion
        #region Methods

        protected override FormsEditText CreateNativeControl()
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

            // Runs after base applies Entry.TextColor, so the theme color overrides any TextColor
            // set on the element.
            if (e.PropertyName == nameof(Entry.TextColor))
                RendererHelper.UpdateColors(Control, Element);
        }

        #endregion
    }
}
