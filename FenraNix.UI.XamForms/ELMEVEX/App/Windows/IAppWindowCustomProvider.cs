namespace ELMEVEX.App.Windows
{
    using System.Collections.Generic;

    /// <summary>
    /// An exported source of windows made at run time (not one export a window).
    /// </summary>
    public interface IAppWindowCustomProvider
    {
        IList<AppWindowIdentity> GetIdentities();
    }
}
