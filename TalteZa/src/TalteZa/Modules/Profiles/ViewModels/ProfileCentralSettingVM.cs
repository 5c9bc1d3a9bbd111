/*
 * Settings page whose properties read and write CentralSettingsManager directly, so each change
 * made through SetValue's getter and setter pair takes effect at once, with no separate save step.
 * A change to DarkMode also calls AppContext.RefreshTheme. The Printers and ApiStatistics rows
 * have empty values and serve as links: their LinkCommandName points at PrintersAction and
 * StatisticsAction, which open dialogs. Ok replaces the main page with the profiles list.
 */
using System.ComponentModel;
using Allaren.Data;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Modules.Printers;
using TalteZa.Resources;
using TalteZa.UI.Controllers;
using Allaren.Modules.Help.UI.ViewModels;
using Allaren.UI;
using Allaren.UI.ViewModels;
using ELMEVEX.UI.Attributes;

namespace TalteZa.Modules.Profiles.ViewModels
{
    [UIDisplay(typeof(Names))]
    [UINavigationMenu("Ok")]
    [UIController]
    public class ProfileCentralSettingVM : VendoBaseVM
    {
        [UILayout(0)]
        public bool DarkMode
        {
            get { return CentralSettingsManager.IsDarkMode; }
            set
            {
                // RefreshTheme runs only when SetValue returns true; the setting is assigned both
                // in SetValue's setter lambda and in this block.
                if (SetValue(nameof(DarkMode), () => CentralSettingsManager.IsDarkMode, x =>
                {
                    CentralSettingsManager.IsDarkMode = value;
                }, value))
                {
                    CentralSettingsManager.IsDarkMode = value;
                    AppContext.RefreshTheme();
                }
            }
        }

        [UILayout(1)]
        [DisplayName("Zapisuj szczegółowe informacje o błędach API")]
        public bool SaveApiErrorDetails
        {
            get { return CentralSettingsManager.SaveApiErrorDetails; }
            set
            {
                // Like the setters below, this passes SetValue a getter for the current value and
                // a lambda that ignores its argument x and stores the captured value.
                SetValue(nameof(SaveApiErrorDetails), () => CentralSettingsManager.SaveApiErrorDetails, x =>
                {
                    CentralSettingsManager.SaveApiErrorDetails = value;
                }, value);
            }
        }

        [UILayout(2)]
        [DisplayName("Sprawdzaj chat tylko na żądanie przy wolnym połączeniu")]
        public bool CheckChatOnlyOnDemandForSlowConnection
        {
            get { return CentralSettingsManager.CheckChatOnlyOnDemandForSlowConnection; }
            set
            {
                SetValue(nameof(CheckChatOnlyOnDemandForSlowConnection), () => CentralSettingsManager.CheckChatOnlyOnDemandForSlowConnection, x =>
                {
                    CentralSettingsManager.CheckChatOnlyOnDemandForSlowConnection = value;
                }, value);
            }
        }

        [UILayout(3)]
        [DisplayName("Zawsze sprawdzaj chat tylko na żądanie")]
        public bool CheckChatOnlyOnDemand
        {
            get { return CentralSettingsManager.CheckChatOnlyOnDemand; }
            set
            {
                SetValue(nameof(CheckChatOnlyOnDemand), () => CentralSettingsManager.CheckChatOnlyOnDemand, x =>
                {
                    CentralSettingsManager.CheckChatOnlyOnDemand = value;
                }, value);
            }
        }

        [UILayout(4)]
        [DisplayName("Parametr słabego połączenia z API Vendo (0 - pomijaj sprawdanie)")]
        [UINumeric(Unit = "ms")]
        public int SlowConnectionDefinition
        {
            // The unit is milliseconds, as set by UINumeric; the value is stored as given, with no
            // range check here.
            get { return CentralSettingsManager.SlowConnectionDefinition; }
            set
            {
                SetValue(nameof(SlowConnectionDefinition), () => CentralSettingsManager.SlowConnectionDefinition, x =>
                {
                    CentralSettingsManager.SlowConnectionDefinition = value;
                }, value);
            }
        }

        [UILayout(5)]
        [UILabel(LinkCommandName = "PrintersAction")]
        [UIStatic]
        public string Printers => string.Empty;
        public bool PrintersCanRead => !AppContext.IsIos;

        [UILayout(6)]
        [UILabel(LinkCommandName = "StatisticsAction")]
        [UIStatic]
        [DisplayName("Statystyki API")]
        public string ApiStatistics => string.Empty;

        [UIIcon(typeof(AppIcons), nameof(AppIcons.Ok))]
        [UIAction(IsPrimary = true)]
        public void Ok(ProfileCentralSettingVM vm)
        {
            // Shows the profiles page as a new main page instead of closing a dialog; the vm
            // argument is not used.
            VendoUIManager.ShowMainPage(new Allaren.Modules.Profiles.ProfilesVM());
        }

        [UIBrowsable(false)]
        public void PrintersAction()
        {
            // Opens the printer list with a null second argument and no close callback, so nothing
            // here reacts when that dialog closes.
            VendoUIManager.ShowDialog(new PrintersVM(), null, null);
        }

        [UIBrowsable(false)]
        public void StatisticsAction()
        {
            VendoUIManager.ShowDialog(new StatisticsVM());
        }

        public override string ToString()
        {
            return "Ustawienia";
        }
    }
}
