/*
 * Defines the emails page as two tabs, inbox and outbox, each holding a mail list that is created
 * on first use. The tab group attribute binds the selected tab to GroupTabsActiveTab as a group
 * property name string. GetActiveTab and SetActiveTab translate between that string and the
 * page-type enum. GetActiveList goes through GetActiveTab to hand out the current tab's list, and
 * it falls back to the inbox.
 */
using System.Linq;
using TalteZa.Modules.CRM.Emails.Controllers;
using TalteZa.UI.ViewModels;
using ELMEVEX.UI.Attributes;
using ELMEVEX.UI;
using ELMEVEX.Utils;
using Allaren.Data.Repositories;
using TalteZa.Data;
using TalteZa.Data.Settings;
using Allaren.UI.ViewModels;
using TalteZa.Entities;
using Allaren.Logic;
using TalteZa.Data.Repositories;

namespace TalteZa.Modules.CRM.Emails.ViewModels
{
    [UIController(typeof(EmailsPageController))]
    public class EmailsPageVM : VendoPageWithTabsVM<EmailsPageType>
    {
        #region Props

        /// <summary>
        /// All four conditions must hold: an online connection, a profile whose work mode is not
        /// warehouseman, permission for the emails module, and mail enabled in the current
        /// settings. The window class reads this same static value.
        /// </summary>
        internal static bool PageAvailable => UnitOfWork.Instance.IsOnline && ProfileManager.Instance.Profile.WorkMode != TalteZaMode.Warehouseman && VendoPermissionManager.CanAccessEmailsModule && SettingsManager.Current.EnableMail;

        public override bool Available => PageAvailable;

        public override TalteZaPageType PageType => TalteZaPageType.Emails;

        #endregion Props

        #region Tab

        [UIGroup(ActiveGroupProperty = nameof(GroupTabsActiveTab))]
        public string GroupTabs => "Tabs";

        [UIBrowsable(false)]
        public string GroupTabsActiveTab { get; set; }

        #endregion Tab

        #region Inbox

        [UIGroup("GroupTabs", true), UILayout(0), UIIcon(typeof(AppIcons), nameof(AppIcons.Inbox))]
        public string GroupInbox => Resources.Names.Inbox;

        /// <summary>
        /// True only when the current settings list the inbox mail type among the supported types.
        /// The outbox check below follows the same rule for its type.
        /// </summary>
        public bool GroupInboxCanRead => SettingsManager.Current.SupportedEmailTypes.Any(x => x == EMailType.Inbox);

        #endregion Inbox

        #region Outbox

        [UIGroup("GroupTabs", true), UILayout(1), UIIcon(typeof(AppIcons), nameof(AppIcons.Inbox))]
        public string GroupOutbox => Resources.Names.Outbox;

        public bool GroupOutboxCanRead => SettingsManager.Current.SupportedEmailTypes.Any(x => x == EMailType.Outbox);

        #endregion Outbox

        #region Inbox

        /// <summary>
        /// Built on first access and then reused, so each tab keeps a single list instance for the
        /// page's lifetime.
        /// </summary>
        ListVM _inbox;
        [UIGroup(nameof(GroupInbox)), UILayout]
        public ListVM Inbox => _inbox ?? (_inbox = new EmailsVM(EMailType.Inbox));

        #endregion Inbox

        #region Outbox

        ListVM _outbox;
        [UIGroup(nameof(GroupOutbox)), UILayout]
        public ListVM Outbox => _outbox ?? (_outbox = new EmailsVM(EMailType.Outbox));

        #endregion Outbox

        #region FullName

        public string FullName => Resources.Names.Mail;

        public override string ToString() => FullName;

        #endregion FullName

        #region GetActiveTab

        public override EmailsPageType GetActiveTab()
        {
            // The strings are the names of the tab group properties. A null or unknown value, as
            // before any tab is chosen, falls back to Inbox.
            switch (GroupTabsActiveTab)
            {
                case "GroupInbox":
                    return EmailsPageType.Inbox;

                case "GroupOutbox":
                    return EmailsPageType.Outbox;

                default:
                    return EmailsPageType.Inbox;
            }
        }

        #endregion GetActiveTab

        #region SetActiveTab

        public override void SetActiveTab(EmailsPageType tab)
        {
            // Writes the property name that the tab group expects, so a later GetActiveTab reads
            // the same tab back. Unknown enum values select the inbox.
            switch (tab)
            {
                case EmailsPageType.Inbox:
                    GroupTabsActiveTab = "GroupInbox";
                    return;

                case EmailsPageType.Outbox:
                    GroupTabsActiveTab = "GroupOutbox";
                    return;

                default:
                    GroupTabsActiveTab = "GroupInbox";
                    return;
            }
        }

        #endregion SetActiveTab

        #region GetActiveList

        public override ListVM GetActiveList()
        {
            // Goes through GetActiveTab, so a null or unrecognized tab string yields the inbox
            // list. That list is created here if it does not exist yet.
            switch (GetActiveTab())
            {
                case EmailsPageType.Inbox:
                    return Inbox;

                case EmailsPageType.Outbox:
                    return Outbox;

                default:
                    return Inbox;
            }
        }
        #endregion GetActiveList
    }
}
