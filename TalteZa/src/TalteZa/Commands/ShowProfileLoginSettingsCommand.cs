/*
 * Menu command, with the settings icon and the login data caption, that opens a view for the
 * profile's last used login data. It has no Status override, so whether it is enabled is left to
 * the base class.
 */
using System;
using ELMEVEX.App.Commands;
using ELMEVEX.UI;
using TalteZa.Resources;
using Allaren.Framework;
using Allaren.Modules.Profiles;

namespace TalteZa.Commands
{
    /// <summary>
    /// Polecenie wyświetlające dane dotyczące ostatnio używanego logowania.
    /// </summary>
    [VendoAppWindowCommandExport]
    public class ShowProfileLoginSettingsCommand : VendoAppCommandBase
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
                return AppIcons.Settings;
            }
        }

        public override string Caption
        {
            get
            {
                return Names.LoginData;
            }
        }

        public override void Execute()
        {
            // A new view model is built on each run, so every opening starts from fresh state.
            UIManager.ShowView(new ProfileLoginSettingsVM());
        }
    }
}
