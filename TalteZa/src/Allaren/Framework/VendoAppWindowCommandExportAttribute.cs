using System;
using System.ComponentModel.Composition;
using ELMEVEX.App.Commands;

namespace Allaren.Framework
{
    /// <summary>
    /// Exports a command of the app's menu (an <see cref="IAppCommand"/>); the app's command provider lists it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class VendoAppWindowCommandExportAttribute : ExportAttribute
    {
        public VendoAppWindowCommandExportAttribute()
            : base(typeof(IAppCommand))
        {
        }
    }
}
