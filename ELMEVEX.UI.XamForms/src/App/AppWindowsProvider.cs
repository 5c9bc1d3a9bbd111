/*
 * Turns each exported window definition into a window identity holding the definition's instance,
 * its location and an empty Guid.
 */
using System.Collections.Generic;
using ELMEVEX.App.Windows;
using ELMEVEX.ComponentModel.Composition;

namespace ELMEVEX.UI.XamForms.App
{
	internal class AppWindowsProvider : AppWindowsProviderBase
	{
		public AppWindowsProvider(ExportComponentManager componentManager)
			: base(componentManager)
		{
		}

		protected override IEnumerable<AppWindowIdentity> CreateIdentities(IList<ExportComponent<IAppWindowDefinition>> definitions)
		{
			// Identities are yielded lazily, one per definition, in list order.
			foreach (var definition in definitions)
				yield return new AppWindowIdentity(definition.Instance, definition.Location, System.Guid.Empty);
		}
	}
}
