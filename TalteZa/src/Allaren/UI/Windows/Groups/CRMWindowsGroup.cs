namespace Allaren.UI.Windows.Groups
{
    /// <summary>
    /// The CRM group of the main menu (events, clients, contacts).
    /// </summary>
    public sealed class CRMWindowsGroup : VendoAppWindowsGroup
    {
        public static CRMWindowsGroup Instance { get; } = new CRMWindowsGroup();

        private CRMWindowsGroup()
        {
        }

        public override AllarenAppWindowsGroupsTypes Type => AllarenAppWindowsGroupsTypes.CRM;

        public override string Caption => "CRM";
    }
}
