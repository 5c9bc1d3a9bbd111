/*
 * Exports a menu window in the production group whose content is an inspection cards page view
 * model. The window describes itself by a fixed key, a translated caption, an icon, a group and a
 * sort order. Each CreateContent call builds a new page through the async class factory.
 */
using System.Threading.Tasks;
using Allaren.Framework;
using Allaren.Modules.Production.ProductInspectionCards.UI.ViewModels;
using Allaren.UI.Windows;
using Allaren.UI.Windows.Groups;

namespace Allaren.Modules.Production.UI.Windows
{
    /// <summary>
    /// The product inspection cards (KKW) page (<see cref="ProductInspectionCardsPageVM"/>) in the production group of the app's menu.
    /// </summary>
    [VendoAppWindowExport]
    public class ProductInspectionCardsWindow : VendoAppWindow
    {
        public override string UniqueKey => "ProductInspectionCards";
        public override string Caption => "KKW"._Translate();
        public override object Image => AwesomeIcons.CheckSquare;
        public override VendoAppWindowsGroup Group { get; } = ProductionWindowsGroup.Instance;
        /// <summary>
        /// Sort position within the group; the technologies window uses 102, so this window comes
        /// after it.
        /// </summary>
        public override float Order => 103;

        public override async Task<object> CreateContent()
        {
            return await VendoAsyncClassFactory.Create<ProductInspectionCardsPageVM>();
        }
    }
}
