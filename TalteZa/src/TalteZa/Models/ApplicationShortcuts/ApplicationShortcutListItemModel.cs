/*
 * List row for an application shortcut carrying display fields such as group, address, icon and
 * optional color, with the full entity loaded from its repository on demand.
 */
using Vendo.Entities;
using TalteZa.Entities;

namespace TalteZa.Models.ApplicationShortcuts {
  public class ApplicationShortcutListItemModel : IEntityContainer<ApplicationShortcut> {
    private ApplicationShortcut _model;
    public ApplicationShortcut Model {
      // First read fetches by Id and caches the result.
      get { return _model ?? (_model = Data.UnitOfWork.Instance.ApplicationShortcutRepository.Get(Id)); }
    }

    public int Id { get; set; }
    public int? GroupId { get; set; }
    public string Name { get; set; }
    public string GroupName { get; set; }
    public string Address { get; set; }
    public bool IsPage { get; set; }
    public bool IsPublic { get; set; }
    public string IconName { get; set; }
    public ELMEVEX.UI.StyleColor? Color { get; set; }
  }
}
