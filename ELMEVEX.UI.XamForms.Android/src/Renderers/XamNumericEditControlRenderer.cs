/*
 * Numeric entry that uses a decimal number keyboard and selects all of its text when focused. The
 * Focused handler is moved from the old element to the new one, so each element has at most this
 * one subscription.
 */
using A = Android;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
    public class XamNumericEditControlRenderer : XamTextEditControlRenderer
    {
        public XamNumericEditControlRenderer(A.Content.Context context)
            : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null) e.OldElement.Focused -= Element_Focused;
            if (e.NewElement != null) e.NewElement.Focused += Element_Focused;
            if (Control != null) Control.InputType = A.Text.InputTypes.NumberFlagDecimal | A.Text.InputTypes.ClassNumber;

        }

        private void Element_Focused(object sender, FocusEventArgs e)
        {
            // The text is cleared and then restored before SelectAll, so the whole current number
            // is selected and typing replaces it.
            string v = Control.Text;
            Control.Text = null;
            Control.Text = v;
            Control.SelectAll();
        }
    }
}
