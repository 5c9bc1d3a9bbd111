/*
 * Shows a UI message as a Forms alert on the main page, except on iOS, where only error messages
 * are shown.
 */
using System;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms
{
    class XamFormsDefaultMessageHandler : IMessageHandler
    {
        public void HandleMessage(object context, UIMessage message)
        {
            // iOS displays error Alert sent by Info.
            if (message.Type != UIMessageType.Error && XamFormsPlatform.Instance.Type == XamFormsPlatformType.Ios)
                return;

            var title = message.Title?.Trim();
            // An empty title falls back to the message type, e.g. "Error"; with type None it stays
            // empty.
            if (String.IsNullOrEmpty(title) && message.Type != UIMessageType.None)
                title = message.Type.ToString();

            // The alert is not awaited, so this returns before it is closed.
            Application.Current.MainPage.DisplayAlert(title, message.Message, "OK");
        }
    }

}
