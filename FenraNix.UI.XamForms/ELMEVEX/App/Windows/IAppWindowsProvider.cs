namespace ELMEVEX.App.Windows
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The app's window list.
    /// </summary>
    public interface IAppWindowsProvider
    {
        event EventHandler CollectionChanged;

        IList<AppWindowIdentity> GetIdentities();
    }
}
