using System.Threading.Tasks;
using Allaren.UI.Windows.Groups;
using ELMEVEX.App.Windows;

namespace Allaren.UI.Windows
{
    /// <summary>
    /// A window of the app's menu that creates its view model asynchronously (<see cref="CreateContent()"/>); the app's
    /// window list takes it as any other window: the content is created off the UI thread and handed to the container.
    /// </summary>
    public abstract class VendoAppWindow : VendoAppWindowBase, IVendoAppPage
    {
        public virtual string UniqueKey => GetType().FullName;

        public virtual VendoAppWindowsGroup Group => null;

        public virtual string ViewVariant => null;

        public abstract Task<object> CreateContent();

        public sealed override object CreateContent(IAppWindowContainer container)
        {
            return Task.Run(CreateContent).GetAwaiter().GetResult();
        }
    }
}
