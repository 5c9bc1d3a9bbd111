/*
 * Android renderer for the list view's dynamic cells; it only passes the Android context to the
 * base view renderer.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using FenraNix.UI.XamForms.Controls.Grids;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XView = FenraNix.UI.XamForms.Controls.Grids.ListViewControl.DynamicCell;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
	public class XamListViewCellRenderer : ViewRenderer
	{
		public XamListViewCellRenderer(Context context) : base(context)
        {
        }
	}
}
