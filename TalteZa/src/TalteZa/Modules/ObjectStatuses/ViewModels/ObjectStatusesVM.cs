/*
 * Read-only history of the statuses recorded for one object, identified by its data type and id.
 * The list loads its rows from the object status repository. Each entity is wrapped in a row view
 * model whose properties supply the list columns. Pressing Enter on a row opens that status's
 * card.
 */
using System;
using ELMEVEX.UI.Attributes;
using Vendo.API.DTO;
using Allaren.Collections.ObjectModel;
using Vendo.Entities;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.ObjectStatuses.Controllers;
using Allaren.UI.ViewModels;
using TalteZa.Modules.Documents.Logic;

namespace TalteZa.Modules.ObjectStatuses.ViewModels
{
	[UIController(typeof(ObjectStatusesController))]
	public class ObjectStatusesVM: ListVM
	{
		public TypDanychRekordu ObjectDataType { get; }
		public int ObjectId { get; }

		/// <summary>
		/// An object without an Id is passed on as id 0.
		/// </summary>
		public ObjectStatusesVM(ILogicEntity @object): this(@object.GetDataType(), @object.Id.GetValueOrDefault())
		{
		}

		public ObjectStatusesVM(TypDanychRekordu objectDataType, int objectId): base(true)
		{
			this.ObjectDataType = objectDataType;
			this.ObjectId = objectId;

			// The loader ignores its argument and queries by the stored data type and the captured
			// objectId.
			this.Items = new ReportSource<ObjectStatus, ObjectStatusListItemVM>((x) => UnitOfWork.Instance.ObjectStatusRepository.GetList(this.ObjectDataType, objectId), (x) => new ObjectStatusListItemVM(x));
			this.EnterAction = () =>
			{
				var fi = this.FocusedItem as ObjectStatusListItemVM;
				if(fi != null)
				{
					CardManager.ShowCard(fi.Model);
				}
			};
		}
		public override string ToString()
		{
			return "Historia statusów";
		}
	}
	public class ObjectStatusListItemVM: ListItemVM, IEntityContainer<ObjectStatus>
	{
		public ObjectStatus Model { get; }
		public override int Id => this.Model.Id.GetValueOrDefault();
		public override string DisplayName => this.Model.Name;
		[UIListColumn]
		[UILayout(0, 0)]
		[UIStyle(FontProperty = "BoldFont")]
		public string Name => this.Model.Name;

		[UIListColumn]
		[UILayout(0, 1)]
		public DateTime CreatedAt => this.Model.CreatedAt;

		[UIListColumn]
		[UILayout(1, 0)]
		public string Employee
		{
			get
			{
				// A missing EmployeeId gives an empty string. A lookup that finds no employee
				// gives null instead.
				if(!this.Model.EmployeeId.HasValue)
				{
					return string.Empty;
				}

				return DbDictionaries.GetEmployee(this.Model.EmployeeId.Value)?.Name;
			}
		}
        [UIListColumn]
        [UILayout(1, 1)]
        public string Type
        {
			get
			{
				// Only the current status is labelled in this column; every other row shows an
				// empty string.
				if (!this.Model.IsCurrent)
				{
					return "";
				}
				return "Aktualny";
			}
        }

        public ObjectStatusListItemVM(ObjectStatus model)
		{
			this.Model = model;
		}
	}
}
