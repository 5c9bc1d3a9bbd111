/*
 * Drives a draft document's card and turns a draft into a real document. Ok saves the draft to the
 * offline repository. Add runs a loop: the user picks an article, a position is built in the
 * background, and its card is opened; the same article list is then refreshed for the next pick.
 * CreateFromFraft stores a copy of the draft with a new kind and moves the positions to it. It
 * then deletes the old draft and closes the card, or puts the model back into its draft state on
 * failure.
 */
using System;
using System.Linq;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Vendo.API.DTO;
using Allaren.Data.Integration;
using TalteZa.Data;
using TalteZa.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Modules.Articles.ViewModels;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.Resources;
using TalteZa.UI.Controllers;
using TalteZa.UI.Lists;
using Allaren.Logic;
using Allaren.UI;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.Documents.Controllers
{
	[UIHotMenu("Add")]
	[UINavigationMenu("Ok", "Apply")]
	public class DocumentDraftController : EntityEditableController<DocumentDraftVM, Document>
	{
		/// <summary>
		/// Returns false for every draft, whatever its state.
		/// </summary>
		protected override bool CanSynchronizeInner(DocumentDraftVM vm) => false;

		protected override void OnAccept(DocumentDraftVM vm)
		{
			UnitOfWork.s_offline.DocumentRepository.Upsert(vm.Model);
			vm.Refresh(vm.Model);
		}

		[UIBrowsable(false)]
		[UIIcon(typeof(AppIcons), nameof(AppIcons.Add))]
		[UIStyle(BackgroundColor = "Red")]
		public void Add(DocumentDraftVM vm)
		{
			// Created once on first use and then reused, so each later refresh updates the same
			// list instance.
			Allaren.UI.ViewModels.ListVM report = null;
			Func<Allaren.UI.ViewModels.ListVM> getArticleList = () =>
			{
				if (report == null)
				{
					int? warehouseId = vm.Model.WarehouseId;
					report = new ArticlesVM(null, null, warehouseId, new int?());
				}
				return report;
			};

			VendoListManager.ShowSelectListDialog(getArticleList(), null, false, articleId =>
			{
				// A draft for which IsCreated is false is stored first, so the position is made
				// for a saved document.
				if (ShouldInvokeSaveOnDocument(vm))
				{
					UnitOfWork.s_offline.DocumentRepository.Upsert(vm.Model);
				}

				// Set by the background function and read in onFinished, which needs the function
				// to have run first.
				DocumentPosition position = null;

				VendoUIManager.ShowQuickApiActionProgress(this,
					"Tworzenie pozycji",
					function: () => position = DocumentHelper.CreatePosition(vm.Model, articleId),
					onFinished: () =>
					{
						// A non-null card result retitles the list and focuses its search for the
						// next article; null only refreshes.
						Action<object> finished = y => {
							vm.Refresh(vm.Model);
							Allaren.UI.ViewModels.ListVM v2 = getArticleList();
							v2.Refresh();
							if (y != null)
							{
								v2.Title = "Wybór kolejnego towaru";
								v2.FocusSearch();
							}
						};
						CardManager.ShowCreateDocumentDraftPositionCard(position, finished);
					},
					onError: (e) => UIManager.ShowMessage(this, DataStateType.Error, "Wystąpił błąd podczas tworzenia pozycji"));
			}, () => vm.Refresh(vm.Model));
		}

		bool ShouldInvokeSaveOnDocument(DocumentDraftVM vm) => !vm.Model.IsCreated();

		public async void Delete(DocumentDraftVM vm)
		{
			bool confirmed = await VendoUIManager.ShowConfirmation(null, "Czy na pewno usunąć dokument?");
			if (confirmed)
			{
				VendoUIManager.ShowProgressWindow(this, Names.Delete, onWorking: () => UnitOfWork.s_offline.DocumentRepository.Delete(vm.Model),
					onFinished: () =>
					{
						VendoUIManager.Close(this, true);
						UIManager.ShowMessage(this, DataStateType.Information, "Usunięto");
					});
			}
		}

		public IUICommandStatus CanDelete(DocumentVM vm) => CreateStatus(vm.CanWrite);

		public void CreateInvoiceFromDraft(DocumentDraftVM vm)
		{
			CreateFromFraft(vm, EDocumentKind.Invoice, "FV");
		}

		/// <summary>
		/// Needs a stored draft with a buyer; receipts below need no buyer.
		/// </summary>
		public IUICommandStatus CanCreateInvoiceFromDraft(DocumentDraftVM vm) => CreateStatus(vm.Model != null && (vm.Model.IsCreated() && vm.Model.BuyerClientId.HasValue));

		public void CreateReceiptFromDraft(DocumentDraftVM vm)
		{
			CreateFromFraft(vm, EDocumentKind.Receipt, "PR");
		}

		public IUICommandStatus CanCreateReceiptFromDraft(DocumentDraftVM vm) => CreateStatus(vm.Model != null && vm.Model.IsCreated());

		public async void CreateOrderFromDraft(DocumentDraftVM vm)
		{
			CreateFromFraft(vm, EDocumentKind.Order, "ZO");
		}

		public IUICommandStatus CanCreateOrderFromDraft(DocumentDraftVM vm) => CreateStatus(vm.Model != null && (vm.Model.IsCreated() && vm.Model.BuyerClientId.HasValue));

		async void CreateFromFraft(DocumentDraftVM vm, EDocumentKind kind, string shortKind)
		{
			// Kept because the Id is cleared below; it is used to read the positions, to delete
			// the old draft and to restore the model.
			int? id = vm.Model.Id;
			try
			{
				bool confirmed = await VendoUIManager.ShowConfirmation(string.Format("Czy na pewno utworzyć {0}?", shortKind), "");
				if (!confirmed)
					return;

				// With no Id, Upsert stores a new document; the loop then reads the new Id from
				// the model.
				vm.Model.Id = null;
				vm.Model.EKindId = kind;
				if (vm.Model.BuyerClientId.HasValue) // the buyer's name and address, as a document's buyer lookup fills them
					DocumentHelper.UpdateDocumentPaymentInfo(vm.Model, vm.Model.BuyerClientId.Value, true);
				vm.Model.SetUserChanged(true); // a user's new document, as the cards save it: the next synchronization sends it
				UnitOfWork.Instance.DocumentRepository.Upsert(vm.Model);

				// Positions are read from the offline repository and upserted through
				// UnitOfWork.Instance under the new document's Id.
				foreach (var item in UnitOfWork.s_offline.DocumentPositionRepository.GetByDocument(id.Value))
				{
					item.DocumentId = vm.Model.Id.Value;
					UnitOfWork.Instance.DocumentPositionRepository.Upsert(item);
				}

				// A new Document carrying only the old Id is passed, because vm.Model now holds
				// the new Id.
				VendoUIManager.ShowProgressWindow(this, Names.Delete, onWorking: () => UnitOfWork.s_offline.DocumentRepository.Delete(new Document { Id = id }),
				onFinished: () =>
				{
					VendoUIManager.Close(this, true);
					UIManager.ShowMessage(this, DataStateType.Information, "Utworzono dokument.");
				});
			}
			catch (Exception ex)
			{
				vm.Model.Id = id; // the card's model is the draft again: its Ok saves the draft, not a new one
				vm.Model.EKindId = EDocumentKind.Draft;
				vm.Model.SetUserChanged(false);
				VendoUIManager.TryShowException(this, ex);
			}
		}
	}
}
