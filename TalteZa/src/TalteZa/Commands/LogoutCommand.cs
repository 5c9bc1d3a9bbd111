/*
 * Menu command that logs the user out. It clears the dictionary cache, the list lookup cache and
 * the settings, logs out the current profile, and then shows the main page with a new profiles
 * view model built with false.
 */
using System;
using ELMEVEX.App.Commands;
using ELMEVEX.Data;
using ELMEVEX.Drawing;
using ELMEVEX.UI;
using TalteZa.Resources;
using TalteZa.Data;
using TalteZa.Data.Settings;
using Allaren.Logic;
using Allaren.Framework;
using Allaren.Modules.Profiles;
using Allaren.UI;

namespace TalteZa.Commands
{
    /// <summary>
    /// Polecenie wylogowania użytkownika.
    /// </summary>
    [VendoAppWindowCommandExport]
    public class LogoutCommand : VendoAppCommandBase
    {
        public override Guid GroupId
        {
            get
            {
                return AppCommandGroup.AppMenuGroupId;
            }
        }

        public override object Image
        {
            get
            {
                return AppIcons.Logout;
            }
        }

        public override string Caption
        {
            get
            {
                return Names.Logout;
            }
        }

        public override void Execute()
        {
            // The three clears run before Logout, so cached dictionaries, lookups and settings of
            // this profile are gone before the profiles page opens.
            DbDictionaries.ClearCache();
            Allaren.UI.ListLookupManager.ClearCache();
            SettingsManager.Clear();
            ProfileManager.Instance.Logout();

            VendoUIManager.ShowMainPage(new ProfilesVM(false));
        }
    }
}
