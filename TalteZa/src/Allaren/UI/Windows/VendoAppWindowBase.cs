using ELMEVEX.App.Windows;

namespace Allaren.UI.Windows
{
    /// <summary>
    /// A window of the app's menu, exported with [VendoAppWindowExport]: its caption, image and place, whether the
    /// logged-in user may open it now, and the view model it shows.
    /// </summary>
    public abstract class VendoAppWindowBase : IAppWindowDefinition
    {
        public abstract string Caption { get; }

        public virtual object Image => null;

        public virtual float Order => 0f;

        /// <summary>False hides the window from the menu (no permission, not in this mode).</summary>
        public virtual bool Available => true;

        public abstract object CreateContent(IAppWindowContainer container);

        public override string ToString() => Caption;
    }
}
