/*
 * Routes links under "/crm/phonenumbers" to UI actions: opening a phone number card, listing the
 * numbers attached to a record, or starting contact creation for a number. AddNew has a shortcut.
 * When the caller reports exactly one result and the repository also finds exactly one connected
 * object, it opens the contacts service dialog prefilled with that object's contact and company
 * names. Otherwise it opens the AddContactVM dialog.
 */
using System.Linq;
using TalteZa.Data;
using Allaren.Logic;
using ELMEVEX.UI;
using Vendo.API.DTO;
using TalteZa.Modules.CRM.PhoneNumbers.ViewModels;
using Allaren.UI;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Entities;
using System;
using Allaren.Framework;
using TalteZa.Device;
using TalteZa.UI.Controllers;
using TalteZa.UI.ViewModels;

namespace TalteZa.Modules.CRM.PhoneNumbers
{
	[LinkController("/crm/phonenumbers")]
	public class PhoneNumbersLinkController : ILinkController
	{
		public void Show(int id)
		{
			CardManager.ShowCard<Entities.PhoneNumber>(id);
		}

		public void List(int	connectedObjectDatatype, int connectedObjectId)
		{
			// The id is wrapped in a lambda because PhoneNumbersVM reads the connected id through
			// a provider.
			VendoUIManager.ShowDialog(new PhoneNumbersVM((TypDanychRekordu)connectedObjectDatatype, () => connectedObjectId));
		}

		public async void AddNew(string number, int resultsCount)
		{
			if (resultsCount == 1)
			{
				var connectedObjects = UnitOfWork.Instance.PhoneNumberRepository.GetConnectedObjects(number, null).Select((x, i) => new PhoneNumberConnectedObjectVM { Model = x, Id = i }).ToList();

				if (connectedObjects.Count == 1)
				{
					try
					{
						await VendoDependencyManager.Get<IContactsService>().ShowAddContactDialog(number, connectedObjects.First().Model.ContactName, connectedObjects.First().Model.CompanyName);
					}
					catch (Exception ex)
					{
						UIManager.ShowException(this, ex);
					}
					// Returning here keeps the fallback dialog from also opening after the
					// contacts dialog, even when that dialog threw.
					return;
				}
			}

			VendoUIManager.ShowDialog(new AddContactVM(number));
		}
	}
}
