using System.Threading.Tasks;
using Allaren.UI.Windows.Groups;
using ELMEVEX.App.Windows;

namespace Allaren.UI.Windows
{
    /// <summary>
    /// A page of the app's menu in the newer, asynchronous form: its key, its menu group and the view model it creates.
    /// </summary>
    public interface IVendoAppPage : IAppWindowDefinition
    {
        string UniqueKey { get; }

        VendoAppWindowsGroup Group { get; }

        /// <summary>Tells apart the pages of one kind that show another variant (an event kind's own window).</summary>
        string ViewVariant { get; }

        Task<object> CreateContent();
    }
}
