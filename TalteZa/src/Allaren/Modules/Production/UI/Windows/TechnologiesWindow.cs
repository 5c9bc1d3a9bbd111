/*
 * Exports a menu window in the production group whose content is a technologies page view model.
 * Each CreateContent call builds a new page through the async class factory, and the window is
 * placed by its key, translated caption, icon and order.
 */
using System.Threading.Tasks;
using Allaren.Framework;
using Allaren.Modules.Production.Technologies.UI.ViewModels;
using Allaren.UI.Windows;
using Allaren.UI.Windows.Groups;

namespace Allaren.Modules.Production.UI.Windows
{
    /// <summary>
    /// The technologies page (<see cref="TechnologiesPageVM"/>) in the production group of the app's menu.
    /// </summary>
    [VendoAppWindowExport]
    public class TechnologiesWindow : VendoAppWindow
    {
        public override string UniqueKey => "Technologies";
        public override string Caption => "Technologie"._Translate();
        public override object Image => AwesomeIcons.ProjectDiagram;
        public override VendoAppWindowsGroup Group { get; } = ProductionWindowsGroup.Instance;
        /// <summary>
        /// Sort position within the group, just before the inspection cards window (103).
        /// </summary>
        public override float Order => 102;

        public override async Task<object> CreateContent()
        {
            return await VendoAsyncClassFactory.Create<TechnologiesPageVM>();
        }
    }
}
