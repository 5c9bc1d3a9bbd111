using System.Reflection;
using ELMEVEX.ComponentModel.Composition;

namespace Allaren
{
    /// <summary>
    /// The app's components: the windows, commands, window providers and link controllers that the app's assemblies
    /// export (VendoAppWindowExport, VendoAppWindowCommandExport, Export(typeof(...))). The app's own assembly is in from
    /// the start; the platform adds its assembly when it initializes.
    /// </summary>
    public static class AppComponentsManager
    {
        public static ExportComponentManager ExportManager { get; } = new ExportComponentManager(typeof(AppComponentsManager).Assembly);

        public static void AddAssembly(Assembly assembly)
        {
            ExportManager.AddAssembly(assembly);
        }
    }
}
