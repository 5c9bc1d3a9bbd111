/*
 * Shows UI messages as short Android toasts, using the given context when it is an Android Context
 * and Forms.Context otherwise.
 */
using FenraNix.UI;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Android.Utils
{
    class ToastMessageHandler : IMessageHandler
    {
        public void HandleMessage(object context, UIMessage message)
        {
            var c = (context as global::Android.Content.Context) ?? Xamarin.Forms.Forms.Context;
            var toast = global::Android.Widget.Toast.MakeText(c, message.Message, global::Android.Widget.ToastLength.Short);
            toast.Show();
        }
    }
}
