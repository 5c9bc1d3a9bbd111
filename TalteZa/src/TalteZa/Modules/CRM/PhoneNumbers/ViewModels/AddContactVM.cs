/*
 * Backs the new-contact dialog for a phone number. The number is shown and the user picks one of
 * the objects the repository reports as connected to it. ConnectedObjects is loaded on first read,
 * and on that load the selection defaults to the first entry if nothing was chosen yet. The query
 * uses Number, so Number must be set before the list is first read; the constructor does this.
 */
using Vendo.API.DTO;
using TalteZa.Data;
using TalteZa.Modules.CRM.PhoneNumbers.Controllers;
using TalteZa.Resources;
using Allaren.UI.ViewModels;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using System.Linq;
using Allaren.UI;
using System.Collections.Generic;
using TalteZa.Data.Repositories;
using TalteZa.UI.Controllers;
using TalteZa.UI.ViewModels;

namespace TalteZa.Modules.CRM.PhoneNumbers.ViewModels
{
	[UIDisplay(typeof(Names))]
	[UIController(typeof(AddContactController))]
	public class AddContactVM : VendoBaseVM
	{
		string _number;
		[UILayout(0)]
		public string Number { get => _number; private set => SetValue(nameof(Number), ref _number, value); }

		public bool NumberCanWrite => false;

		PhoneNumberConnectedObjectVM _connectedObject;
		[UILayout(2)]
		[UIDictionary(nameof(ConnectedObjects), DisplayMember = nameof(PhoneNumberConnectedObjectVM.DisplayName), AllowNull = true)]
		public PhoneNumberConnectedObjectVM ConnectedObject { get => _connectedObject; set => SetValue(nameof(ConnectedObject), ref _connectedObject, value); }

		IList<PhoneNumberConnectedObjectVM> _connectedObjects;
		[UIBrowsable(false)]
		public IList<PhoneNumberConnectedObjectVM> ConnectedObjects
		{
			get
			{
				if (_connectedObjects == null)
				{
					// Id is the zero-based position in the query result, so the third object gets
					// Id 2. Ids are unique only within this list.
					_connectedObjects = UnitOfWork.Instance.PhoneNumberRepository.GetConnectedObjects(this.Number, null).Select((x, i) => new PhoneNumberConnectedObjectVM { Model = x, Id = i }).ToList();

					if (this.ConnectedObject == null)
						this.ConnectedObject = _connectedObjects?.FirstOrDefault();
				}

				return _connectedObjects;
			}
		}

		public AddContactVM(string number)
		{
			Number = number;
		}

		public override string ToString()
		{
			return "Nowy kontakt";
		}
	}

	/// <summary>
	/// Wraps one connected object for the picker. DisplayName is null while Model is unset.
	/// </summary>
	public class PhoneNumberConnectedObjectVM : VendoBaseVM
	{
		public int Id { get; set; }

		public string DisplayName => Model?.DisplayName;

		public PhoneNumberConnectedObject Model { get; set; }
	}
}
