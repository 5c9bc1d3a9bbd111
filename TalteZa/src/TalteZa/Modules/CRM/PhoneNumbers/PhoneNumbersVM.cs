/*
 * Lists the phone numbers attached to one record. The record is identified by a record type and by
 * an id taken from a callback. The list source queries the repository with that type and with the
 * id the callback returns at load time. Pressing Enter opens the focused number's card and passes
 * Refresh to WhenNotNull on the card's result. Each row wraps a PhoneNumberListItemModel, shows
 * its Number as the only list column and exposes the underlying entity through IEntityContainer.
 */
using ELMEVEX.UI.Attributes;
using ELMEVEX.Utils;
using System;
using System.ComponentModel;
using Vendo.API.DTO;
using Allaren.Collections.ObjectModel;
using Vendo.Entities;
using TalteZa.Data;
using TalteZa.Data.Repositories;
using TalteZa.Modules.CRM.PhoneNumbers.Controllers;
using TalteZa.Models.CRM;
using TalteZa.Models;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Data.Settings;
using Allaren.UI.ViewModels;
using TalteZa.Modules.CustomViews;
using TalteZa.UI.ViewModels;

namespace TalteZa.Modules.CRM.PhoneNumbers
{
	[UIController(typeof(PhoneNumbersController))]
	public class PhoneNumbersVM : ListVM
	{
		private Func<int> ConnectedObjectIdProvider { get; set; }

		[UIBrowsable(false)]
		public TypDanychRekordu ConnectedObjectDatatype { get; private set; }

		[UIBrowsable(false)]
		public int ConnectedObjectId => ConnectedObjectIdProvider?.Invoke() ?? default;

		public PhoneNumbersVM(TypDanychRekordu connectedObjectDatatype, Func<int> connectedObjectIdProvider) : base(false)
		{
			Guard.ArgumentNotNull(connectedObjectIdProvider, nameof(connectedObjectIdProvider));

			ConnectedObjectDatatype = connectedObjectDatatype;
			ConnectedObjectIdProvider = connectedObjectIdProvider;

			Items = new ReportSource<PhoneNumberListItemModel, PhoneNumbersItemVM>(
				x => UnitOfWork.Instance.PhoneNumberRepository.GetList(connectedObjectDatatype, new[] { connectedObjectIdProvider() }),
				x => new PhoneNumbersItemVM(x), 100
			);

			EnterAction = () =>
			{
				CardManager.ShowCard<Entities.PhoneNumber>(this.FocusedItemKey, x => x.WhenNotNull(this.Refresh));
			};
		}

		public override string ToString()
		{
			return "Telefony";
		}
	}

	public class PhoneNumbersItemVM : ListItemVM, IEntityContainer<Entities.PhoneNumber>
	{
		public PhoneNumberListItemModel Model { get; }
		/// <summary>
		/// The explicit implementation hands the entity to code working through IEntityContainer,
		/// while the public Model stays the list model.
		/// </summary>
		Entities.PhoneNumber IEntityContainer<Entities.PhoneNumber>.Model => Model.Model;

		public override int Id => Model.Id;
		public override string DisplayName => this.Number;

		[UIListColumn, UILayout(0, 0), DisplayName("Numer")]
		public string Number => Model.Number;

		public PhoneNumbersItemVM(PhoneNumberListItemModel model)
		{
			Model = model;
		}
	}
}
