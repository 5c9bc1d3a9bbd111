/*
 * Handles /chat links by showing the chat view. It skips this when the active view model is
 * already a chat view, so an open chat is left as it is.
 */
using Allaren.Logic;
using TalteZa.Entities;
using TalteZa.Modules;
using ELMEVEX.UI;
using TalteZa.Data;
using TalteZa.Modules.Chat.ViewModels;
using ELMEVEX.ComponentModel;
using TalteZa.UI;
using TalteZa.Resources;
using TalteZa.Services;
using TalteZa.Models.Chat;

namespace TalteZa.Modules.Chat
{
    [LinkController("/chat")]
    public class ChatLinkController : ILinkController
    {
        public void Show()
        {
            if (ChatUIManager.IsChatViewOpened() == false)
            {
                ChatUIManager.Show();
            }
        }
    }
}
