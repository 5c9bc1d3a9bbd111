/*
 * A list row for a predefined shortcut, with group, name and address shown through UI attributes.
 * Each constructor sets only Address, either taken as given or built by ShortcutsHelper from a
 * data type and an optional kind. Group and Name are assigned afterwards, and DisplayName mirrors
 * Name.
 */
using System.ComponentModel;
using FenraNix.UI.Annotations;
using Vendo.API.DTO;
using Allaren.Data.Entities.Core;
using Allaren.Framework.Extensions;
using Allaren.Modules.ApplicationShortcuts.Logic;

namespace Allaren.Modules.ApplicationShortcuts.UI.ViewModels
{
  public class PredefinedShortcutDefinitionListItemVM : Allaren.UI.ViewModels.ListItemVM
  {
    /// <summary>
    /// Every instance reports the same Id, so rows cannot be told apart by Id.
    /// </summary>
    public override int Id => 0;
    [UIListColumn(192, GroupIndex = 0)]
    [DisplayName("Grupa")]
    public string Group { get; internal set; }

    [UILayout(196)]
    [UIListColumn(196)]
    [DisplayName("Nazwa")]
    public string Name { get; set; }

    [UIBrowsable(false)]
    [DisplayName("Adres")]
    public string Address { get; set; }

    [DisplayName("Nazwa")]
    public override string DisplayName => Name;

    /// <summary>
    /// The data type and kind come from the entity, so the address matches what the type-and-kind
    /// constructor would build for the same values.
    /// </summary>
    public PredefinedShortcutDefinitionListItemVM(LogicEntity model)
    {
      this.Address = ShortcutsHelper.CreateNewEntityAddress(model.GetDataType(), model.GetKind());
    }

    public PredefinedShortcutDefinitionListItemVM(TypDanychRekordu type, int? kind = null)
    {
      this.Address = ShortcutsHelper.CreateNewEntityAddress(type, kind);
    }

    public PredefinedShortcutDefinitionListItemVM(string address)
    {
      this.Address = address;
    }

  }
}
