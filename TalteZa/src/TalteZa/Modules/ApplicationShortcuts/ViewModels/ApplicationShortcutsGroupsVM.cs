/*
 * Lists application shortcut groups and opens a group for editing on enter. The list source loads
 * every group from the repository and wraps each in a list item view model. Enter opens a dialog
 * for the focused group and refreshes the list when the dialog closes.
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
	[UIController(typeof(ApplicationShortcutsGroupsController))]
	public class ApplicationShortcutsGroupsVM : ListVM
	{
		public ApplicationShortcutsGroupsVM()
			: base(true)
		{
			// The filter argument is ignored, so the list always holds the full repository result.
			Items = new ReportSource<ApplicationShortcutGroupListItemModel, ApplicationShortcutGroupListItemVM>(
				(filter) =>
				{
					return UnitOfWork.Instance.ApplicationShortcutGroupRepository.List();
				},
				(x) => new ApplicationShortcutGroupListItemVM(x)
			);

			EnterAction = () =>
			{
				if (FocusedItem != null)
				{
					// The dialog edits the entity held inside the focused list item model.
					if (FocusedItem is ApplicationShortcutGroupListItemVM s)
					{
						VendoUIManager.ShowDialog(
							new ApplicationShortcutGroupVM(s.Model.Model),
							null,
							(x) => Refresh());
					}
				}
			};
		}

		public override string ToString()
		{
			return Resources.Names.Groups;
		}
	}

	public class ApplicationShortcutGroupListItemVM : ListItemVM, IEntityContainer<ApplicationShortcutGroup>
	{
		public ApplicationShortcutGroupListItemModel Model { get; }

		/// <summary>
		/// The explicit implementation exposes the inner entity, while the public Model keeps the
		/// list item model.
		/// </summary>
		ApplicationShortcutGroup IEntityContainer<ApplicationShortcutGroup>.Model => Model.Model;

		public override int Id => Model.Id;

		[UILayout, UIListColumn]
		public override string DisplayName => Model.Name;

		public ApplicationShortcutGroupListItemVM(ApplicationShortcutGroupListItemModel model)
		{
			Model = model;
		}

	}
}
