namespace Allaren.UI.Windows.Groups
{
    /// <summary>
    /// The production group of the main menu (technologies, production cards, product structure).
    /// </summary>
    public sealed class ProductionWindowsGroup : VendoAppWindowsGroup
    {
        public static ProductionWindowsGroup Instance { get; } = new ProductionWindowsGroup();

        private ProductionWindowsGroup()
        {
        }

        public override AllarenAppWindowsGroupsTypes Type => AllarenAppWindowsGroupsTypes.Production;

        public override string Caption => "Produkcja";
    }
}
