/*
 * A read-only, single-select list of the statuses defined for one data type and optional kind,
 * used as the picker in StatusManager. Enter runs the controller's Select action, and rows are
 * grouped by StatusListItemVM.Group. StatusListItemVM wraps one Status entity and exposes its id,
 * name and a single Name column.
 */
using Vendo.API.DTO;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.Statuses.Controllers;
using ELMEVEX.UI.Attributes;
using Allaren.Data;
using Vendo.Entities;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;
using System.ComponentModel;
using Allaren.Collections.ObjectModel;

namespace TalteZa.Modules.Statuses.ViewModels
{
    [UIController(typeof(StatusesController))]
    public class StatusesVM : ListVM
    {
        public TypDanychRekordu ObjectDataType { get; }
        public int? ObjectKind { get; }

        [UIList(ReadOnly = true, Editable = false, SelectMode = UIListSelectMode.Single, FocusedRowProperty = "FocusedItem", SelectedRowsProperty = "SelectedRows", EnterCommand = nameof(Select), GroupMember = nameof(StatusListItemVM.Group))]
        [UILayout(1, 0)]
        public override object Items { get => base.Items; set => base.Items = value; }

        /// <summary>
        /// Takes type and kind from the entity, so the picker lists statuses for that record's own
        /// kind.
        /// </summary>
        public StatusesVM(ILogicEntity @object) : this(@object.GetDataType(), @object.GetKind())
        {
            
        }
        /// <summary>
        /// Leaves ObjectKind null; GetListForDataType receives that null as it is.
        /// </summary>
        public StatusesVM(TypDanychRekordu objectDataType) : this(objectDataType, null)
        {
        }

        public StatusesVM(TypDanychRekordu objectDataType, int? objectKind) : base(autoSearch: true)
        {
            ObjectDataType = objectDataType;
            ObjectKind = objectKind;

            // The search text is ignored: every search reloads the whole list for ObjectDataType
            // and ObjectKind, so typed text does not narrow the repository query.
            Items = new ReportSource<Entities.Status, StatusListItemVM>(searchText => UnitOfWork.Instance.StatusRepository.GetListForDataType(ObjectDataType, ObjectKind), x => new StatusListItemVM(x));
        }
        public override string ToString() => "Statusy";
    }

    public class StatusListItemVM : ListItemVM, IEntityContainer<Entities.Status>
    {
        public Entities.Status Model { get; }

        public override int Id => Model.Id;
        public override string DisplayName => Model.Name;

        [DisplayName("Nazwa")]
        [UIListColumn(0), UILayout(0)]
        public string Name => Model.Name;

        public StatusListItemVM(Entities.Status model)
        {
            Model = model;
        }
    }
}
