/*
 * Registers chat as an application window with a fixed caption, icon and order value. It is
 * offered only while the unit of work is online, the profile is not in warehouseman mode and chat
 * access is permitted. Its content comes from ChatUIManager.Prepare with no conversation given.
 */
using Allaren.UI;
using ELMEVEX.UI;
using Allaren.Framework;
using Allaren.Data.Repositories;
using TalteZa.Data;
using ELMEVEX.Data;
using ELMEVEX.ComponentModel;
using ELMEVEX.App.Windows;
using Allaren.UI.Windows;
using TalteZa.Modules.Chat;
using TalteZa.Modules.Chat.ViewModels;
using TalteZa.UI;
using Allaren.Logic;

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
            // Passing null lets Prepare choose between a conversations list, the single unread
            // conversation and the latest conversation.
            return ChatUIManager.Prepare(null);
        }
    }
}
