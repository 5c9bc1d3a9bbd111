using ELMEVEX.App.Commands;

namespace Allaren.Framework
{
    /// <summary>
    /// A command of the app's menu (logout, synchronize, settings, ...), exported with [VendoAppWindowCommandExport].
    /// </summary>
    public abstract class VendoAppCommandBase : AppCommandBase2
    {
    }
}
