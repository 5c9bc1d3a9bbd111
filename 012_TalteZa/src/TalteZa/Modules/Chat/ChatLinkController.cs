using Allaren.Logic;
using TalteZa.Entities;
using TalteZa.Utilities;
using TalteZa.Modules;
using ELMEVEX.Framework.Linking;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes.Linking;
using TalteZa.ChangeLog;
using TalteZa.Data;
using ELMEVEX.UI.Definitions;
using TalteZa.Modules.Chat.Views;
using TalteZa.Modules.Chat.ViewModels;
using TalteZa.Extensions;
using ELMEVEX.ComponentModel;
using TalteZa.Modules.Chat.Models;
using ELMEVEX.UI.Commands;
using TalteZa.UI.Commands;
using TalteZa.UI;
using TalteZa.Navigation;
using Allaren.UI.Navigation;
using TalteZa.Resources;
using TalteZa.Services;
using Allaren.UI.UI.Styles;
using TalteZa.Utilities.Communication;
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
