/*
 * Menu command, with the settings icon and the settings caption, that opens the user settings
 * screen. Like the login data command it has no Status override, but it shows its view model as a
 * dialog.
 */
using System;
using ELMEVEX.App.Commands;
using TalteZa.Resources;
using Allaren.Framework;
using TalteZa.Modules.Profiles.ViewModels;
using Allaren.UI;

namespace TalteZa.Commands
{
    /// <summary>
    /// Polecenie wyświetlające ekran z ustawieniami użytkownika.
    /// </summary>
    [VendoAppWindowCommandExport]
    public class ShowProfileSettingsCommand : VendoAppCommandBase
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
                return Names.Settings;
            }
        }

        public override void Execute()
        {
            // Opened as a dialog through VendoUIManager, whereas the login data command uses
            // UIManager.ShowView.
            VendoUIManager.ShowDialog(new ProfileSettingsVM());
        }
    }
}
