/*
 * Defines an exported application window that shows the favorites shortcuts view, with a caption,
 * star icon and order of 1. The window is offered only online, outside an example profile and
 * outside warehouseman work mode. Its content is a fresh shortcuts view model wrapped in a UI
 * model context.
 */
using System;

using Allaren.Collections.ObjectModel;
using Allaren.Framework;
using TalteZa.Data;
using TalteZa.Logic;
using TalteZa.Models.ApplicationShortcuts;
using TalteZa.Modules.ApplicationShortcuts;
using TalteZa.Resources;
using TalteZa.UI;
using TalteZa.UI.Controllers;
using Allaren.Logic;
using Allaren.UI.Windows;

using ELMEVEX.App.Windows;
using ELMEVEX.Data;
using ELMEVEX.UI;
using FenraNix.UI.Design;
using FenraNix.UI.Design.Views;

namespace TalteZa.Modules.ApplicationShortcuts
{
    [VendoAppWindowExport]
	public class ApplicationShortcutsWindow : VendoAppWindowBase
	{
		public override string Caption => Lite.Resources.Names.Favorites;
		public override object? Image => AppIcons.Star;
		public override float Order => 1;
		/// <summary>
		/// Each condition is read on every access, so availability follows the live online state
		/// and the current profile.
		/// </summary>
		public override bool Available => AppContext.IsOnline && !ProfileManager.Instance.Profile.IsExample && ProfileManager.Instance.Profile.WorkMode != TalteZaMode.Warehouseman;

		public override object? CreateContent(IAppWindowContainer container)
		{
			return new FenraNix.UI.UIModelContext(new ViewModels.ApplicationShortcutsVM());
		}
	}
}
