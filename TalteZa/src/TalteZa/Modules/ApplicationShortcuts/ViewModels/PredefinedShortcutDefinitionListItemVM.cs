/*
 * Represents a predefined shortcut as a list row. Its Address is the link target, built by
 * ShortcutsHelper from a logic entity's data type and kind or from an explicit type and optional
 * kind, or taken as given. The constructors leave Name and Group for callers to set.
 */
using Allaren.API.DTO;
using TalteZa.Entities;
using Allaren.UI.ViewModels;
using ELMEVEX.UI.Attributes;

namespace TalteZa.Modules.ApplicationShortcuts.ViewModels
{
    public class PredefinedShortcutDefinitionListItemVM : ListItemVM
    {
        [UIBrowsable(false)]
        public string Address { get; set; }

        [UILayout]
        public string Name { get; set; }

        public string Group { get; internal set; }

        /// <summary>
        /// Every row reports Id 0, so Id cannot tell rows apart; only Address does.
        /// </summary>
        public override int Id => 0;

        public override string DisplayName => Name;

        public PredefinedShortcutDefinitionListItemVM(LogicEntity model)
        {
            Address = ShortcutsHelper.CreateNewEntityAddress(model.GetDataType(), model.GetKind());
        }

        public PredefinedShortcutDefinitionListItemVM(TypDanychRekordu type, int? kind = null)
        {
            Address = ShortcutsHelper.CreateNewEntityAddress(type, kind);
        }

        public PredefinedShortcutDefinitionListItemVM(string address)
        {
            Address = address;
        }
    }
}
