/*
 * Wraps a Xamarin.Forms ContentView as a content control whose visual controller is built over the
 * view itself.
 */
using FenraNix.UI.Controls;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Views
{
    public class ContentViewControl : ContentView, IContentControl
    {
        public IControlVisualController VisualController { get; protected set; }

        /// <summary>
        /// The interface setter casts to View, so assigning any other object type throws
        /// InvalidCastException, while null passes through.
        /// </summary>
        object IContentControl.Content { get => base.Content; set => base.Content = (View)value; }

        public ContentViewControl()
        {
            VisualController = new XamFormsControlInfo(this);
        }
    }
}
