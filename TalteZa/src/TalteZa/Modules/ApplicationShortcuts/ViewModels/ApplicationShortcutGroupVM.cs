/*
 * Wraps an application shortcut group entity for editing, exposing its name through the base
 * change-tracking setter.
 */
using TalteZa.Entities;
using TalteZa.Modules.ApplicationShortcuts.Controllers;
using TalteZa.UI.ViewModels;

using ELMEVEX.UI.Attributes;

namespace TalteZa.Modules.ApplicationShortcuts.ViewModels
{
	[UIController(typeof(ApplicationShortcutGroupController))]
	public class ApplicationShortcutGroupVM : LogicEntityVM<ApplicationShortcutGroup>
	{
		[UILayout]
		public string? Name
		{
			get => Model.Name;
			// SetValue receives a getter and a setter for the model field, so the name is written
			// straight to the wrapped entity.
			set => SetValue(nameof(Name), () => Model.Name, (v) => Model.Name = v, value);
		}

		public ApplicationShortcutGroupVM(ApplicationShortcutGroup model)
			: base(model)
		{
		}

		/// <summary>
		/// Falls back to a fixed label when the group has no name yet.
		/// </summary>
		public override string ToString() => Name ?? "Nowa grupa";
	}
}
