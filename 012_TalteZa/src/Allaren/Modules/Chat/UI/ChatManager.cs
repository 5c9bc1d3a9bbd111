using System;
using System.Threading.Tasks;
using Allaren.Data;
using Allaren.Modules.Chat.Logic;
using Allaren.Modules.Profiles.Data.Entities;
using Allaren.Modules.Profiles.Logic;
using Allaren.Logic;

namespace Allaren.Modules.Chat.UI
{
    public static class ChatManager
    {
        public static async Task<bool> TryInitializeChat()
        {
            if (!VendoUnitOfWork.Instance.IsOnline || ProfileManager.Instance.Profile.WorkMode == TalteZaMode.Warehouseman || !VendoPermissionManager.CanAccessChat)
                return false;

            if (ProfileManager.Instance.Profile?.VendoUserID == null)
                return false;

            if (VendoAppContext.Chat == null || VendoAppContext.Chat.VendoUserDatabaseHash != ProfileManager.Instance.Profile.VendoUserDatabaseHash)
            {
                VendoAppContext.Chat = new Logic.Chat();
                VendoAppContext.Chat.VendoUserDatabaseHash = ProfileManager.Instance.Profile.VendoUserDatabaseHash;
                await VendoAppContext.Chat.ChatDataManager.ReInitializeConversations();
            }
            Logic.Chat.ClearChatsForProfiles();
            Logic.Chat.SetChatForProfile(ProfileManager.Instance.Profile.VendoUserDatabaseHash, VendoAppContext.Chat);

            return true;
        }
    }
}
