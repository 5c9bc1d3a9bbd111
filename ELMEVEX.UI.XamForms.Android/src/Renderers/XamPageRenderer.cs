/*
 * Page renderer that adds an object-typed background image for ContentPageControl. It runs when an
 * element is attached and when Page.BackgroundImage changes. The standard string BackgroundImage
 * takes precedence. Only when that string is null or empty is the control's own image loaded
 * asynchronously through RendererHelper.GetImage and set as the view background.
 */
using A = Android;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ELMEVEX.UI.XamForms.Controls.Panels;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
    public class XamPageRenderer : PageRenderer
    {
        public XamPageRenderer(A.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
                UpdateBackgroundImage(e.NewElement);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == Page.BackgroundImageProperty.PropertyName)
                UpdateBackgroundImage(this.Element);
        }

        async private void UpdateBackgroundImage(Page view)
        {
            if (string.IsNullOrEmpty(view.BackgroundImage))
            {
                // Nothing happens for pages that are not a ContentPageControl or that have no
                // image, so the existing background stays.
                if (((view as ContentPageControl)?.BackgroundImage) is object image)
                {
                    var drawable = await RendererHelper.GetImage(Context, image);
                    // The background is set after the await completes, so it appears once loading
                    // finishes.
                    this.SetBackground(drawable);
                }
            }
        }
    }
}
