/*
 * Backs a page of document lists whose commands depend on the active tab. When the tab is a
 * DocumentsVM, Add opens a create-document card for that tab's kind, and CanAdd requires two
 * permissions for that kind. When the tab is a DocumentsDraftVM, Add opens a create-draft card. On
 * any other tab Add does nothing, although CanAdd reports it available. ShowSummary fetches a
 * summary built from the active tab's filters and shows it in a dialog.
 */
using System;
using Newtonsoft.Json;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Vendo.API.DTO;
using Allaren.Data.Integration;
using TalteZa.Data;
using TalteZa.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Models;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.Resources;
using TalteZa.UI.Controllers;
using Allaren.Logic;
using Allaren.UI;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.Documents.Controllers
{
	[UIDisplay(typeof(Names))]
	[UINavigationMenu("Filter")]
	[UIHotMenu("Add")]
	public class DocumentsPageController : ListAllEntityController<Document>
	{
		[UIBrowsable(false)]
		[UIIcon(typeof(AppIcons), nameof(AppIcons.Add))]
		[UIStyle(BackgroundColor = "Red")]
		public void Add(DocumentsPageVM vm)
		{
			if (vm.GetActiveList() is DocumentsVM activeList)
			{
				DocumentsVM documentsList = vm.GetActiveList() as DocumentsVM;
				if (documentsList == null)
					return;
				// CanAdd hides the command when the kind is null, so this throw is reached only if
				// Add runs anyway.
				var kind2 = vm.GetActiveListKind();
				if (kind2 == null)
					throw new InvalidOperationException();
				CardManager.ShowCreateDocumentCard(kind2, null, null, null, true, x =>
				{
					activeList.Refresh();
				});
			}
			else if (vm.GetActiveList() is DocumentsDraftVM list)
			{
				CardManager.ShowCreateDocumentDraftCard(x => { list.Refresh(); });
			}
		}

		public IUICommandStatus CanAdd(DocumentsPageVM vm)
		{
			if (vm.GetActiveList() is DocumentsVM activeList)
			{
				DocumentsVM documentsList = vm.GetActiveList() as DocumentsVM;
				var kind = vm.GetActiveListKind();
				if (documentsList == null || kind == null)
				{
					return UICommandStatus.UnavailableHiddenStatus;
				}
				// Both permissions are checked for the same kind, passed as its integer value;
				// missing either one disables Add.
				bool canWriteDocument = VendoPermissionManager.HasPermission(Allaren.API.DTO.Pracownicy.Uprawnienia.UprawnienieTyp.DokumentZapisPoziomEdycjiZOgolnie, (int)kind.Value)
						   && VendoPermissionManager.HasPermission(Allaren.API.DTO.Pracownicy.Uprawnienia.UprawnienieTyp.DokumentAWApiDodawanieDokumentu, (int)kind.Value);

				return CreateStatus(canWriteDocument);
			}
			// Draft tabs and any other list types are always enabled here.
			return CreateStatus(true);
		}

		public void ShowSummary(DocumentsPageVM vm)
		{
			var activeList = vm.GetActiveList();
			DocumentsVM activeTab = activeList as DocumentsVM;

			if (activeTab != null)
			{
				VendoUIManager.ShowActionLoading(vm,
					function: () => ((IDocumentSummaryRepository)UnitOfWork.Instance.DocumentRepository).GetSummary(activeTab.Kinds, activeTab.BuyerClientProvider?.Invoke(),
						activeTab.OrderIdProvider?.Invoke(), activeTab.EventIdProvider?.Invoke(), activeTab.SearchFilter,
						activeTab.Filter.Filter as DocumentListFilter),
					onFinished: (model) =>
					{
						VendoUIManager.ShowDialog<DocumentSummaryVM>(new DocumentSummaryVM(model), null, null);
					});
			}
		}

		public IUICommandStatus CanShowSummary(DocumentsPageVM vm)
		{
			// Enabled only when online and the profile's API version is at least Version20190418.
			return CreateStatus(AppContext.IsOnline &&
				ProfileManager.Instance.Api.ApiVersion >= VendoApiVersion.Version20190418);
		}
	}
}
