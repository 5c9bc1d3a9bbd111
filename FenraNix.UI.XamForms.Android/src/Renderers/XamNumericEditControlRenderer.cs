/*
 * Numeric entry renderer that restricts input to digits with a sign and a decimal point. It
 * selects all text whenever the element gains focus, so typing replaces the current value.
 */
using System;
using Android.Content;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using FenraNix.UI;
using FenraNix.UI.XamForms;
using FenraNix.UI.XamForms.Controls.Editors;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
    public class XamNumericEditControlRenderer : XamTextEditControlRenderer
    {
        #region Constructors

        public XamNumericEditControlRenderer(Context context) : base(context) { }

        #endregion
        #region Methods

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);

            // Moving the handler from the old element to the new one keeps a reused renderer from
            // reacting to the old element's focus.
            if (e.OldElement != null)
                e.OldElement.Focused -= Element_Focused;
            if (e.NewElement != null)
                e.NewElement.Focused += Element_Focused;

            if (Control != null)
            {
                // GetInstance(true, true) allows a sign and a decimal point.
                Control.KeyListener = DigitsKeyListener.GetInstance(true, true);
                Control.InputType = global::Android.Text.InputTypes.ClassNumber | global::Android.Text.InputTypes.NumberFlagDecimal;
            }
        }

        /// <summary>
        /// The selection is queued with UIManager.Post rather than run directly in the handler.
        /// </summary>
        private void Element_Focused(object sender, FocusEventArgs e)
        {
            // Delegate HACK
            UIManager.Post(null, 1, () => Control.SelectAll());
        }

        #endregion
    }
}
