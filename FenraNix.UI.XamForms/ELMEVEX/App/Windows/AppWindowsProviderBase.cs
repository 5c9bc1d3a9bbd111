namespace ELMEVEX.App.Windows
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ELMEVEX.ComponentModel.Composition;

    /// <summary>
    /// The app's window list made from the window definitions that the components export; a derived class chooses
    /// the entries. The list is made on first use and again after OnCollectionChanged.
    /// </summary>
    public abstract class AppWindowsProviderBase : IAppWindowsProvider
    {
        private readonly ExportComponentManager m_componentManager;
        private IList<AppWindowIdentity> m_identities;

        protected AppWindowsProviderBase(ExportComponentManager componentManager)
        {
            m_componentManager = componentManager ?? throw new ArgumentNullException(nameof(componentManager));
        }

        public event EventHandler CollectionChanged;

        public IList<AppWindowIdentity> GetIdentities()
        {
            return m_identities ?? (m_identities = CreateIdentities(m_componentManager.GetExports<IAppWindowDefinition>()).ToList().AsReadOnly());
        }

        protected abstract IEnumerable<AppWindowIdentity> CreateIdentities(IList<ExportComponent<IAppWindowDefinition>> definitions);

        protected virtual void OnCollectionChanged()
        {
            m_identities = null;
            CollectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
