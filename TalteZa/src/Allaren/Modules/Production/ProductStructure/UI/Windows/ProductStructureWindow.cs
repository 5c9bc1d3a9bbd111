/*
 * Exported application window that supplies a fixed key, a translated caption, an icon, the
 * production group and a sort order. Its content is a ProductStructurePageVM created through
 * VendoAsyncClassFactory.
 */
using System.Threading.Tasks;
using Allaren.Framework;
using Allaren.UI;
using Allaren.UI.Windows;
using Allaren.UI.Windows.Groups;
using Allaren.Modules.Production.UI.Windows;

namespace Allaren.Modules.Production.ProductStructure.UI.Windows
{
    [VendoAppWindowExport]
    public class ProductStructureWindow : VendoAppWindow
    {
        public override string UniqueKey => "ProductStructure";
        public override string Caption => "Struktura produktów"._Translate();
        public override object Image => AwesomeIcons.Hammer;
        public override bool Available => false;
        public override VendoAppWindowsGroup Group { get; } = ProductionWindowsGroup.Instance;
        public override float Order => 104;

        /// <summary>
        /// Each call asks the factory for a new page view model instead of keeping one.
        /// </summary>
        public override async Task<object> CreateContent()
        {
            return await VendoAsyncClassFactory.Create<ProductStructurePageVM>();
        }
    }
}
