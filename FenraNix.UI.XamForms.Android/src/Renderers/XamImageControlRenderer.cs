/*
 * Plain ImageRenderer with no added behavior; XamCircleImageViewControlRenderer builds on it.
 */
using Android.Content;
using Xamarin.Forms.Platform.Android;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
    public class XamImageControlRenderer : ImageRenderer
    {
        #region Constructors

        public XamImageControlRenderer(Context context) : base(context) { }

        #endregion
    }
}
