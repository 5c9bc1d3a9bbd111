/*
 * Adds tap handling to any Xamarin.Forms view by attaching a new TapGestureRecognizer for each
 * call.
 */
using System;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Extensions
{
    public static class ViewExtensions
    {
        public static void AddTapGesture(this View view, Action action)
        {
            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => action();
            view.GestureRecognizers.Add(tap);
        }

        public static void AddTapGesture(this View view, Action<View> action)
        {
            TapGestureRecognizer tap = new TapGestureRecognizer();
            // The sender is cast to View, so the callback receives the element that was tapped.
            tap.Tapped += (s, e) => action((View)s);
            view.GestureRecognizers.Add(tap);
        }
    }
}
