using Allaren.UI;
using ELMEVEX.UI;
using Allaren.Framework;
using Allaren.Data.Repositories;
using Allaren.UI.UI.Styles;
using Allaren.UI.UI;
using TalteZa.Data;
using ELMEVEX.Data.Common;
using ELMEVEX.Data;
using ELMEVEX.ComponentModel;
using ELMEVEX.App.Windows;
using Allaren.UI.Windows;
using ELMEVEX.UI.Attributes.Linking;
using ELMEVEX.UI.Definitions;
using TalteZa.Modules.Chat;
using TalteZa.Controls.UI.Buttons;
using TalteZa.Modules.Chat.ViewModels;
using TalteZa.UI;
using FileInfo = TalteZa.Core.Services.FileDownloadService.FileInfo;
using TalteZa.Core.Services.FileDownloadService;
using TalteZa.Modules.Chat.Models;
using Allaren.Logic;
using TalteZa.Utilities.Communication;

namespace TalteZa.Modules.Chat
{
    [AllarenAppWindowExport]
    public class ChatWindow : AllarenAppWindowBase
    {
        #region public properties

        public override string Caption => "Chat";

        public override object Image => AppIcons.Chat;

        public override float Order => 10;

        public override bool Available
        {
            get => UnitOfWork.Instance.IsOnline && ProfileManager.Instance.Profile.WorkMode != TalteZaMode.Warehouseman && AllarenPermissionManager.CanAccessChat;
        }

        #endregion

        public override object CreateContent(IAppWindowContainer container)
        {
            return ChatUIManager.Prepare(null);
        }
    }
}
