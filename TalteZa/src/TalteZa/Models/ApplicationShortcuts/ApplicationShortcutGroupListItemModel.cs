/*
 * List row for a shortcut group with Id and Name; the full entity loads on demand.
 */
using Vendo.Entities;
using TalteZa.Entities;

namespace TalteZa.Models.ApplicationShortcuts {
  public class ApplicationShortcutGroupListItemModel : IEntityContainer<ApplicationShortcutGroup> {
    private ApplicationShortcutGroup _model;
    public ApplicationShortcutGroup Model {
      // Fetched by Id on first read; later Id changes don't reload it.
      get { return _model ?? (_model = Data.UnitOfWork.Instance.ApplicationShortcutGroupRepository.Get(Id)); }
    }
    public int Id { get; set; }
    public string Name { get; set; }
  }
}
