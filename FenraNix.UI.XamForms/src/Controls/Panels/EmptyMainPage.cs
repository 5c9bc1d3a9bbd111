/*
 * A blank page with an empty title, standing in for a document's tab.
 */
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Panels
{
    internal sealed class EmptyMainPage : ContentPage
    {
        public EmptyMainPage()
        {
            Title = "";
        }
    }
}
