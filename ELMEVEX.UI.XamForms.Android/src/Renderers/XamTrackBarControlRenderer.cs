/*
 * Android slider renderer for the track bar control; it creates its SeekBar exactly as
 * SliderRenderer does and adds no behaviour of its own.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using ELMEVEX.Drawing;
using ELMEVEX.UI.XamForms.Controls.Menu;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AColor = Android.Graphics.Color;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
    public class XamTrackBarControlRenderer : SliderRenderer
    {
        public XamTrackBarControlRenderer(Context context) : base(context) {}
        protected override SeekBar CreateNativeControl()
        {
            return base.CreateNativeControl();
        }
    }
}
