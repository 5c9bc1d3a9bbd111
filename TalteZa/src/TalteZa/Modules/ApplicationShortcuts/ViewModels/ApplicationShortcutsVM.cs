/*
 * Lists the user's saved shortcuts from the repository and runs a shortcut's link when Enter is
 * pressed on it. ApplicationShortcutsVM supplies the rows through a ReportSource.
 * ApplicationShortcutListItemVM wraps each ApplicationShortcutListItemModel for display and
 * exposes its entity through IEntityContainer.
 */
using System.Collections.Generic;
using Vendo.API.DTO.Uzytkownicy;
using Allaren.Collections.ObjectModel;
using Vendo.Entities;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Models.ApplicationShortcuts;
using TalteZa.Modules.ApplicationShortcuts.Controllers;
using TalteZa.UI.Lists;
using Allaren.UI;
using Allaren.UI.ViewModels;
using ELMEVEX.Data;
using ELMEVEX.UI.Attributes;

namespace TalteZa.Modules.ApplicationShortcuts.ViewModels
{
	[UIController(typeof(ApplicationShortcutsController))]
	public class ApplicationShortcutsVM : ListVM
	{
		public ApplicationShortcutsVM()
			: base(true)
		{
			Items = new ReportSource<ApplicationShortcutListItemModel, ApplicationShortcutListItemVM>(
				(filter) =>
				{
					// The filter argument is ignored, so the list always holds every shortcut the
					// repository returns.
					return UnitOfWork.Instance.ApplicationShortcutRepository.List();
				},
				(x) => new ApplicationShortcutListItemVM(x)
			);

			EnterAction = () =>
			{
				if (FocusedItem != null)
				{
					if (FocusedItem is ApplicationShortcutListItemVM s)
					{
						// Resolve turns the stored address into an action, and the trailing ()
						// invokes it at once. A focused item of any other type does nothing.
						Allaren.Links.ApplicationLinkManager.Resolve(s.Model.Address)();
					}
				}
			};
		}

		public override string ToString()
		{
			return Lite.Resources.Names.Favorites;
		}
	}

	public class ApplicationShortcutListItemVM : ListItemVM, IEntityContainer<ApplicationShortcut>
	{
		public ApplicationShortcutListItemModel Model { get; }

		/// <summary>
		/// The explicit interface member hands out the underlying entity, while the public Model
		/// stays the list-row model.
		/// </summary>
		ApplicationShortcut IEntityContainer<ApplicationShortcut>.Model => Model.Model;

		public override int Id => Model.Id;

		public string Group => Model.GroupName;

		[UILayout, UIListColumn]
		public override string DisplayName => Model.Name;

		public ApplicationShortcutListItemVM(ApplicationShortcutListItemModel model)
		{
			Model = model;
		}
	}
}
