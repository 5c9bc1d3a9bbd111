using System;
using System.ComponentModel.Composition;
using ELMEVEX.App.Windows;

namespace Allaren.Framework
{
    /// <summary>
    /// Exports a window of the app's menu (an <see cref="IAppWindowDefinition"/>); AppWindowsProvider lists it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class VendoAppWindowExportAttribute : ExportAttribute
    {
        public VendoAppWindowExportAttribute()
            : base(typeof(IAppWindowDefinition))
        {
        }
    }
}
