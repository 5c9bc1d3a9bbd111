/*
 * Reports messages and exceptions as short Android toasts. Exceptions show only their Message
 * text, and the message type and title are not displayed.
 */
using ELMEVEX.Data;
using UI = ELMEVEX.UI;
using A = Android;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Android.Utils
{
    class ToastMessageHandler : UI.IMessageHandler, IExceptionHandler
    {
        public void HandleException(object context, System.Exception exception)
        {
            HandleMessage(context, DataStateType.Error, exception.Message, null);
        }

        public void HandleMessage(object context, DataStateType type, string message, string title)
        {
            // The caller's context is used when it is an Android Context; otherwise the global
            // Forms context is used.
            A.Content.Context msgContext = context as A.Content.Context ?? Xamarin.Forms.Forms.Context;
            var toast = A.Widget.Toast.MakeText(msgContext, message, A.Widget.ToastLength.Short);
            toast.Show();
        }
    }
}
