/*
 * Each call attaches a new tap gesture recognizer to the view, which runs the action on tap,
 * optionally passing the tapped view.
 */
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Extensions
{
    public static class ViewExtensions
    {
        public static void AddTapGesture(this View view, System.Action action)
        {
            var g = new TapGestureRecognizer();
            g.Tapped += (s, e) => action();
            view.GestureRecognizers.Add(g);
        }
        public static void AddTapGesture(this View view, System.Action<View> action)
        {
            var g = new TapGestureRecognizer();
            // The sender is the view the recognizer was added to, cast to View for the action.
            g.Tapped += (s, e) => action((View)s);
            view.GestureRecognizers.Add(g);
        }
    }
}
