/*
 * Builds the app's window identities from exported window definitions, keeping only those derived
 * from VendoAppWindowBase whose Available flag is set, then appends identities from each exported
 * IAppWindowCustomProvider. RefreshWindows calls the base OnCollectionChanged so the list can be
 * re-read after conditions such as online mode change.
 */
using System.Collections.Generic;
using System;
using ELMEVEX.App;
using ELMEVEX.App.Windows;
using ELMEVEX.ComponentModel.Composition;
using Allaren.UI.Windows;

namespace Allaren
{
    public class AppWindowsProvider : AppWindowsProviderBase
    {
        public AppWindowsProvider(ExportComponentManager componentManager) : base(componentManager) { }

        public void RefreshWindows()
        {
            OnCollectionChanged();
        }

        protected override IEnumerable<AppWindowIdentity> CreateIdentities(IList<ExportComponent<IAppWindowDefinition>> definitions)
        {
            foreach (var def in definitions)
            {
                if (def.Instance is VendoAppWindowBase appWindow && appWindow.Available)
                    yield return new AppWindowIdentity(def.Instance, def.Location, Guid.Empty);
            }

            // Runs lazily: the custom-provider export lookup happens only once the enumeration
            // gets past the filtered definitions.
            var customProviders = AppComponentsManager.ExportManager.GetExports<IAppWindowCustomProvider>();
            foreach (var customProvider in customProviders)
            {
                var identities = customProvider.Instance.GetIdentities();
                foreach (var appWindow in identities)
                    yield return appWindow;
            }
        }       
    }
}
