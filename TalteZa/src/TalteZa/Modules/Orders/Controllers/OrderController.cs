/*
 * Commands for the order edit form. Most commands depend on the active tab, read from
 * GroupTabsActiveTab. Add dispatches to document, event, media or position creation, and the
 * matching Can methods combine that tab with permission checks. Some commands save the order
 * first: Add does so when the order is not yet created, and AddPosition and Print do so when it
 * has changes. Dialog callbacks refresh the affected tab's list.
 */
using System;
using System.Linq;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Vendo.API.DTO.Pracownicy.Uprawnienia;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Modules.Articles.ViewModels;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Media;
using TalteZa.Modules.Media.Controllers;
using TalteZa.Modules.Media.Logic;
using TalteZa.Modules.Orders.ViewModels;
using TalteZa.Modules.Statuses.Logic;
using TalteZa.UI;
using TalteZa.UI.Controllers;
using TalteZa.UI.Lists;
using TalteZa.UI.ViewModels;
using Allaren.UI;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.Orders.Controllers
{
	[UINavigationMenu("Ok", "Apply")]
	[UIHotMenu("Add", "DeleteSelectedItems")]
	public class OrderController: EntityEditableController<OrderVM, Order>
	{
		[UIIcon(typeof(AppIcons), "Add")]
		[UIStyle(BackgroundColor = "Red")]
		[UIBrowsable(false)]
		public void Add(OrderVM vm)
		{
			// A new order is stored before documents, events or positions are created for it.
			if(!vm.Model.IsCreated())
			{
				this.Save(vm);
			}

			// Tab names are compared as literal strings. An unknown tab does nothing here, and
			// CanAdd hides the command for it.
			if(vm.GroupTabsActiveTab == "GroupDocuments")
			{
				var id = vm.Model.Id;
				var customerId = vm.Model.ClientId;

				CardManager.ShowCreateDocumentCard(null, customerId, null, id, true, (rr) => vm.Documents.Refresh());
			}
			else if(vm.GroupTabsActiveTab == "GroupEvents")
			{
				var cid = vm.Model.Id;

				TalteZa.Modules.Documents.Logic.CardManager.ShowCreateEventCard(null, null, null, null, cid, false, (rr) => vm.Events.Refresh());
			}
			else if(vm.GroupTabsActiveTab == "GroupAttachmentsAndObjectFiles")
			{
				this.AddMedia(vm);
			}
			else if(vm.GroupTabsActiveTab == "GroupPositions")
			{
				this.AddPosition(vm);
			}
		}
		public IUICommandStatus CanAdd(OrderVM vm)
		{
			// The general form-adding permission for the order's type is required on every tab,
			// and each branch then narrows it further.
			bool hasPermission = VendoPermissionManager.HasPermission(UprawnienieTyp.DodawanieForm, vm.Model.Type);

			if(hasPermission && vm.GroupTabsActiveTab == "GroupDocuments")
			{
				// sprawdź uprawnienia do dodawania z podziałem na dokumenty i zamówienia
				hasPermission = VendoPermissionManager.HasPermission(UprawnienieTyp.DodawanieNowychDokumentowDlaZamowZListyZamow, vm.Model.Type) && VendoPermissionManager.CanEditDocuments;
			}
			else if(hasPermission && vm.GroupTabsActiveTab == "GroupEvents")
			{
				// Events can be added if at least one configured event kind is permitted. With no
				// configured kinds, Any returns false.
				hasPermission = SettingsManager.Current.SupportedEventsSettings.Any(x => VendoPermissionManager.HasPermission(UprawnienieTyp.DodawanieZdarzenZListyZamow, x.EventKind));
			}
			else if(hasPermission && vm.GroupTabsActiveTab == "GroupAttachmentsAndObjectFiles")
			{
				hasPermission = true;
			}
			else if(hasPermission && vm.GroupTabsActiveTab == "GroupPositions" && this.CanAddPositionCore(vm))
			{
				hasPermission = this.CanAddPositionCore(vm);
			}
			else
			{
				// This is reached when the base permission is missing, when the tab has no add
				// action, or on the positions tab when a position cannot be added. The command is
				// then hidden rather than given CreateStatus(false).
				return UICommandStatus.UnavailableHiddenStatus;
			}

			return CreateStatus(hasPermission);
		}
		[UIBrowsable(false)]
		[UIIcon(typeof(AppIcons), "Minus")]
		[UIStyle(BackgroundColor = "Red")]
		public void DeleteSelectedItems(OrderVM vm)
		{
			if(vm.GroupTabsActiveTab == "GroupAttachmentsAndObjectFiles")
			{
				this.DeleteSelectedAttachments(vm);
			}
			else
			{
				// Only attachments can be deleted from this form, and CanDeleteSelectedItems makes
				// the command unavailable on every other tab.
				throw new NotSupportedException();
			}
		}
		public IUICommandStatus CanDeleteSelectedItems(OrderVM vm)
		{
			return vm.GroupTabsActiveTab == "GroupAttachmentsAndObjectFiles" && this.CanDeleteSelectedAttachmentsCore(vm) ? CreateStatus(true) : CreateStatus(false);
		}

		public void Delete(OrderVM vm)
		{
			UnitOfWork.Instance.OrderRepository.Delete(vm.Model);
			VendoUIManager.Close(this, true);
		}
		/// <summary>
		/// Delete, Ok and Apply are all available only while the view model reports the order as
		/// writable.
		/// </summary>
		public IUICommandStatus CanDelete(OrderVM vm)
		{
			return this.CreateStatus(vm.CanWrite);
		}

		public IUICommandStatus CanOk(OrderVM vm)
		{
			return CreateStatus(vm.CanWrite);
		}

		public IUICommandStatus CanApply(OrderVM vm)
		{
			return CreateStatus(vm.CanWrite);
		}



		public void ShowDocumentsFilters(OrderVM vm)
		{
			vm.Documents.ShowFilter();
		}
		public IUICommandStatus CanShowDocumentsFilters(OrderVM vm)
		{
			// Filters are offered only on the documents tab. GetActiveTab returns null for any
			// other tab, which gives false here.
			var activeTab = this.GetActiveTab(vm);
			bool status = activeTab != null && activeTab.Item2 == Allaren.API.DTO.TypDanychRekordu.Dokumenty;
			return CreateStatus(status);
		}

		public void ShowEventsFilters(OrderVM vm)
		{
			vm.Events.ShowFilter();
		}
		public IUICommandStatus CanShowEventsFilters(OrderVM vm)
		{
			var activeTab = this.GetActiveTab(vm);
			bool status = activeTab != null && activeTab.Item2 == Allaren.API.DTO.TypDanychRekordu.DokumentZdarzenia;
			return CreateStatus(status);
		}
		
		[UIBrowsable(false)]
		public void AddPosition(OrderVM vm)
		{
			// Pending edits are saved first. The position then takes the order's Id, which
			// defaults to 0 when the order has none.
			if(vm.IsChanged)
			{
				this.Save(vm);
			}

			var filter = new ArticlesVM();
			VendoListManager.ShowSelectListDialog(VendoListType.Articles, (x) => 
			{
				// x is the chosen article's id. The position copies the order's type and the
				// article's code and name before its dialog opens.
				var op = new OrderPosition()
				{
					OrderId = vm.Model.Id.GetValueOrDefault(),
					EOrderType = vm.Model.EType,
					ArticleId = x,
				};

				var article = UnitOfWork.Instance.ArticleRepository.Get(x);

				op.Code = article.Code;
				op.Name = article.Name;

				VendoUIManager.ShowDialog(new OrderPositionVM(op), null, (r) =>
				{
					// The list is refreshed only for a non-null result, and only if the positions
					// tab is still active and its list exists.
					if(r != null && vm.GroupTabsActiveTab == "GroupPositions" && vm.Positions != null)
					{
						vm.Positions.Refresh();
					}
				});
			});
		}
		public bool CanAddPositionCore(OrderVM vm)
		{
			// Positions require a writable order of type Production and the
			// DodawanieElementowDoZamowieniaSprzedazy permission for the order's type.
			return vm.CanWrite && vm.Model.EType == EOrderType.Production && VendoPermissionManager.HasPermission(UprawnienieTyp.DodawanieElementowDoZamowieniaSprzedazy, vm.Model.Type);
		}
		public void SetStatus(OrderVM vm)
		{
			// The status change is delegated to StatusManager, which receives this controller as
			// well as the form.
			StatusManager.SetStatus<OrderVM, Order>(vm, this);
		}
		public IUICommandStatus CanSetStatus(OrderVM vm)
		{
			return CreateStatus(VendoPermissionManager.HasPermission(UprawnienieTyp.ZmianaStatusuNaZamowieniuSprzedazy));
		}

		/// <summary>
		/// Maps the active tab name to its list and record data type. Only the documents and events
		/// tabs produce a result; every other tab gives null.
		/// </summary>
		private Tuple<ListVM, Allaren.API.DTO.TypDanychRekordu> GetActiveTab(OrderVM vm)
		{
			ListVM tab = null;
			Allaren.API.DTO.TypDanychRekordu? dataType = null;

			switch(vm.GroupTabsActiveTab)
			{
				case "GroupDocuments":
					tab = vm.Documents;
					dataType = Allaren.API.DTO.TypDanychRekordu.Dokumenty;
					break;
				case "GroupEvents":
					tab = vm.Events;
					dataType = Allaren.API.DTO.TypDanychRekordu.DokumentZdarzenia;
					break;

				default:
					tab = null;
					break;
			}

			if(!dataType.HasValue || !dataType.HasValue)
			{
				return null;
			}

			return new Tuple<ListVM, Allaren.API.DTO.TypDanychRekordu>(tab, dataType.Value);
		}

		[UIBrowsable(false)]
		public void AddMedia(OrderVM vm)
		{
			VendoUIManager.ShowSelectDialog(new EnumDictionaryVM(typeof(MediaOperationTypes)), (x) =>
			{
				// A null result, no focused row, or a key that is not a MediaOperationTypes value
				// adds nothing.
				if(x != null && x.FocusedItem != null)
				{
					var item = x.FocusedItem as DisplayVM;

					if(item != null)
					{
						if(item.Key is MediaOperationTypes ttt)
						{
							MediaManager.AddObjectFileToEntity(vm, ttt, vm.AttachmentsAndObjectFiles);
						}
					}
				}	
			});
		}

		[UIBrowsable(false)]
		public void DeleteSelectedAttachments(OrderVM vm)
		{
			var vm2 = vm.AttachmentsAndObjectFiles as AttachmentsAndObjectFilesVM;

			// The selected rows are copied into a List before they are passed to DeleteItems
			// together with the attachments list.
			var data = vm.AttachmentsAndObjectFiles?.SelectedRows.Cast<AttachmentsAndObjectFilesVM.AttachmentOrObjectFileItemVM>().ToList();
			AttachmentsAndObjectFilesController.DeleteItems(vm2, data);
		}
		public bool CanDeleteSelectedAttachmentsCore(OrderVM vm)
		{
			// A null SelectedRows makes the comparison false, so having nothing selected counts as
			// unavailable.
			return vm.AttachmentsAndObjectFiles.SelectedRows?.Count > 0;
		}

		public void Print(OrderVM vm)
		{
			// Pending edits are saved so that the stored order is what gets printed.
			if(vm.IsChanged)
			{
				Save(vm);
			}

			TalteZa.Printing.PrintingManager.PrintEntity(vm.Model);
		}
		public IUICommandStatus CanPrint(OrderVM vm)
		{
			return CreateStatus(Printing.PrintingManager.CanPrintEntityBase(vm.Model));
		}

		protected override void OnAccept(OrderVM vm)
		{
			// The view is refreshed after the base accept handling has run.
			base.OnAccept(vm);
			vm.RefreshView();
		}
	}
}
