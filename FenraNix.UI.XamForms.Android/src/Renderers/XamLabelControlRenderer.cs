/*
 * Label renderer that handles three cases. A StaticControl takes the theme's secondary text color.
 * A LabelControl with IsLabel false gets a fixed text size of 14. A LabelControl with IsLabel true
 * is width-capped at measure time and passed to RendererHelper.AdjustLabel on attach and on font
 * size changes.
 */
using System;
using Android.Content;
using Android.Widget;
using FenraNix.UI;
using FenraNix.UI.XamForms;
using FenraNix.UI.XamForms.Controls.Common;
using Xamarin.Forms;
using Xamarin.Forms.Material.Android;
using Xamarin.Forms.Platform.Android;
using ElementChangedEventArgs = Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Label>;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
    public class XamLabelControlRenderer : LabelRenderer
    {
        #region Constructors

        public XamLabelControlRenderer(Context context) : base(context) { }

        #endregion
        #region Methods

        protected override TextView CreateNativeControl()
        {
            var control = base.CreateNativeControl();

            // Element must be a StaticControl or a LabelControl; anything else fails the cast.
            if (Element is StaticControl)
                RendererHelper.Adjust(control);
            else if (!((LabelControl)Element).IsLabel)
                control.TextSize = 14;

            return control;
        }

        protected override void OnElementChanged(ElementChangedEventArgs e)
        {
            base.OnElementChanged(e);
            if (Control == null || Element == null)
                return;

            this.Adjust();
        }
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == Label.FontSizeProperty.PropertyName)
                Adjust();
        }
        public override SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint)
        {
            var sr = base.GetDesiredSize(widthConstraint, heightConstraint);
            if (Element is StaticControl || !((LabelControl)Element).IsLabel)
                return sr;

            // ScreenWidth * 0.3 is treated as dp. A 360-wide screen gives 108 dp, which is 216
            // pixels at density 2; any wider request is clamped to that while its height is kept.
            var maxWidth = RendererHelper.ConvertDpToPixels((float)(XamFormsPlatform.Instance.ScreenWidth * 0.3));
            sr.Request = new Size(Math.Min(sr.Request.Width, maxWidth), sr.Request.Height);

            return sr;
        }

        /// <summary>
        /// Uses the same filter as GetDesiredSize, so only label-type LabelControls are passed on.
        /// </summary>
        private void Adjust()
        {
            if (Element is StaticControl || !((LabelControl)Element).IsLabel)
                return;

            RendererHelper.AdjustLabel(Control, Element);
        }

        #endregion
    }
}
