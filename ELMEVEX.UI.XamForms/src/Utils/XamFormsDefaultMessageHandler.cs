/*
 * Shows data-state messages and exceptions as a modal "OK" alert on the application's main page.
 * Exceptions go through the same path as messages, with the exception text as the message.
 */
using System;
using ELMEVEX.Data;
using ELMEVEX.UI.XamForms;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Utils
{
    using Desktop;

    class XamFormsDefaultMessageHandler : IMessageHandler, IExceptionHandler
    {
        public void HandleException(object context, Exception exception)
        {
            HandleMessage(context, DataStateType.Exception, exception.Message, null);
        }

        public void HandleMessage(object context, DataStateType type, string message, string title)
        {
            // On iOS only exceptions reach the alert; every other message type is dropped here.
            if (type != DataStateType.Exception && XamFormsPlatform.Instance.Type == XamFormsPlatformType.Ios)
                return;

            // A missing title falls back to the state name, so an exception with no title gets
            // "Exception", while a Normal message keeps its empty title.
            if (string.IsNullOrEmpty(title) && type != DataStateType.Normal)
                title = type.ToString();

            Application.Current.MainPage.DisplayAlert(title, message, "OK");
        }
    }
}
