/*
 * Edit form for one object status record. Each editable property reads the wrapped ObjectStatus
 * and writes back through SetValue, which gets a getter and setter pair for the model field. The
 * status choices are loaded lazily from the status repository and filtered by the object's data
 * type and kind. Writing is allowed only before the model is created. After that, Save is hidden
 * and the IsCurrent flag becomes readable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.ObjectStatuses.Controllers;
using TalteZa.UI.Attributes;
using TalteZa.UI.ViewModels;

namespace TalteZa.Modules.ObjectStatuses.ViewModels
{
    [UIController]
    [UINavigationMenu("Save")]
    public class ObjectStatusVM: LogicEntityVM<ObjectStatus>
    {
        /// <summary>
        /// CanSave uses this to hide Save for a record that already exists.
        /// </summary>
        public bool CanWrite => !Model.IsCreated();

        [UILayout(0, ColumnSpan = 2)]
        [UIVendoDictionary(DbDictionaryType.Employee, false)]
        public int? EmployeeId
        {
            get => this.Model.EmployeeId;
            set => this.SetValue(nameof(EmployeeId), () => this.Model.EmployeeId, (v) => this.Model.EmployeeId = v, value);
        }

        [UILayout(1, 0)]
        public DateTime CreatedAt
        {
            get => this.Model.CreatedAt;
            set => this.SetValue(nameof(CreatedAt), () => this.Model.CreatedAt, (v) => this.Model.CreatedAt = v, value);
        }

        [UILayout(1, 1)]
        [UIDictionary(nameof(StatusDataSource), DisplayMember = nameof(IDictionaryItem.Name), ValueMember = nameof(IDictionaryItem.Id))]
		public int StatusId
        {
            get => Model.StatusId;
            set => SetValue(nameof(StatusId), () => Model.StatusId, v => Model.StatusId = v, value);
        }

		IList<IDictionaryItem> _statuses;
        [UIBrowsable(false)]
        public IList<IDictionaryItem> StatusDataSource
        {
            get
            {
				// The list is queried once, on first read, and then cached. Later changes to
				// ObjectDataType or ObjectKind on the model do not reload it.
				if (_statuses == null)
                {
					_statuses = UnitOfWork.Instance.StatusRepository.GetListForDataType(Model.ObjectDataType, Model.ObjectKind).Cast<IDictionaryItem>().ToList();
				}

                return _statuses;
            }
        }

        [UILayout(3, ColumnSpan = 2)]
        public bool IsCurrent => this.Model.IsCurrent;

        /// <summary>
        /// This is the inverse of CanWrite: the current flag is shown only for a record that
        /// already exists.
        /// </summary>
        public bool IsCurrentCanRead => Model.IsCreated();

        [UILayout(4, ColumnSpan = 2)]
        public string Description
        {
            get => this.Model.Description;
            set => SetValue(nameof(Description), () => Model.Description, (v) => Model.Description = v, value);
        }

        public ObjectStatusVM(ObjectStatus model): base(model)
        {
        }
        public override string ToString()
        {
            return "Szczegóły statusu";
        }

        [UIAction(Behavior = UIActionBehavior.SimpleCommandWithClose)]
        [UIIcon(typeof(AppIcons), "Ok")]
        public void Save()
        {
            // Save does no more than validate. An int StatusId of 0 is treated as no status chosen
            // from StatusDataSource and is rejected with an exception.
            if (StatusId == 0)
            {
                throw new Exception("Nie wybrano statusu");
            }
        }

        public IUICommandStatus CanSave()
        {
            if (!CanWrite)
            {
                return UICommandStatus.UnavailableHiddenStatus;
            }

            return UICommandStatus.AvailableStatus;
        }
    }
}
