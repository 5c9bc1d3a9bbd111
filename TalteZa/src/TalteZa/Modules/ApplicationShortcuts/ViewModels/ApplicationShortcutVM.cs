/*
 * Edits one saved application shortcut on a card. Name and Group are read from and written through
 * to the ApplicationShortcut model via SetValue. Address is hidden and always null at this level.
 */
using TalteZa.Entities;
using TalteZa.Modules.ApplicationShortcuts.Controllers;
using TalteZa.UI.Lists;
using TalteZa.UI.ViewModels;

using ELMEVEX.UI.Attributes;

namespace TalteZa.Modules.ApplicationShortcuts.ViewModels
{
	[UIView(StartupActiveMember = nameof(Name))]
	[UIController(typeof(ApplicationShortcutController))]
	public class ApplicationShortcutVM : LogicEntityVM<ApplicationShortcut>
	{
		[UIBrowsable(false)]
		public override string? Address => null;

		[UILayout(1)]
		public string? Name
		{
			get => Model.Name;
			set => SetValue(nameof(Name), () => Model.Name, (v) => Model.Name = v, value);
		}

		/// <summary>
		/// The group is chosen from the shortcut-groups list. AllowNull lets a shortcut stay
		/// ungrouped, which maps to a null GroupId.
		/// </summary>
		[UILayout(2), UIListEditor(VendoListType.ApplicationShortcutsGroups, AllowNull = true)]
		public int? Group
		{
			get => Model.GroupId;
			set => SetValue(nameof(Group), () => Model.GroupId, (v) => Model.GroupId = v, value);
		}

		public ApplicationShortcutVM(ApplicationShortcut model)
			: base(model)
		{
		}

		/// <summary>
		/// An empty or null Name falls back to the "Nowy skrót" caption, so a new, unnamed shortcut
		/// still has a title.
		/// </summary>
		public override string ToString() => DataHelper.FirstNotNullOrEmpty(Name, "Nowy skrót") !;
	}
}
