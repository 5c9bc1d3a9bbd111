/*
 * Backs the commands on an article card. Saving (OK, Apply) is enabled from the general section's
 * CanWrite. Add and Delete act only on the attachments-and-files tab, and their Can methods
 * disable them elsewhere, so the NotSupportedException branches are never reached from an enabled
 * button. Print saves unsaved edits before printing the model.
 */
using System;
using System.Linq;

using Allaren.Collections.ObjectModel;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Logic;
using TalteZa.Modules.Articles.ViewModels;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Media;
using TalteZa.Modules.Media.Controllers;
using TalteZa.Modules.Media.Logic;
using TalteZa.Printing;
using TalteZa.UI.Controllers;
using TalteZa.UI.Lists;
using TalteZa.UI.ViewModels;
using Allaren.UI;
using Allaren.UI.ViewModels;

using ELMEVEX.Data;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using FenraNix.UI.Design;

namespace TalteZa.Modules.Articles.Controllers
{
	[UIHotMenu(new[] { nameof(Add), nameof(DeleteSelectedItems) })]
	public class ArticleController : EntityEditableController<ArticleVM, Article>
	{
		protected IUICommandStatus CanSave(ArticleVM vm)
		{
			return CreateStatus(vm.General.CanWrite);
		}

		public IUICommandStatus CanOk(ArticleVM vm)
		{
			return CanSave(vm);
		}

		public IUICommandStatus CanApply(ArticleVM vm)
		{
			return CanSave(vm);
		}

		[UIBrowsable(false), UIIcon(typeof(AppIcons), "Add"), UIStyle(BackgroundColor = "Red")]
		public void Add(ArticleVM vm)
		{
			// The string must match the tab identifier exactly. Any other active tab throws.
			if (vm.GroupTabsActiveTab == "GroupAttachmentsAndFiles")
				AddMedia(vm);
			else
				throw new NotSupportedException();
		}

		public IUICommandStatus CanAdd(ArticleVM vm)
		{
			if (vm.GroupTabsActiveTab == "GroupAttachmentsAndFiles")
				return CreateStatus(true);

			return CreateStatus(false);
		}


		[UIBrowsable(false), UIIcon(typeof(AppIcons), "Minus"), UIStyle(BackgroundColor = "Red")]
		public void DeleteSelectedItems(ArticleVM vm)
		{
			if (vm.GroupTabsActiveTab == "GroupAttachmentsAndFiles")
				DeleteSelectedAttachments(vm);
			else
				throw new NotSupportedException();
		}

		public IUICommandStatus CanDeleteSelectedItems(ArticleVM vm)
		{
			if (vm.GroupTabsActiveTab == "GroupAttachmentsAndFiles" && CanDeleteSelectedAttachmentsCore(vm))
				return CreateStatus(true);

			return CreateStatus(false);
		}

		public void Print(ArticleVM vm)
		{
			// Pending changes are saved first so the printout reflects what is on screen.
			if (vm.IsChanged)
				Save(vm);

			PrintingManager.PrintEntity(vm.Model);
		}

		public IUICommandStatus CanPrint(ArticleVM vm)
		{
			return CreateStatus(PrintingManager.CanPrintEntityBase(vm.Model));
		}

		[UIBrowsable(false)]
		public void AddMedia(ArticleVM vm)
		{
			// The user picks an operation type from the MediaOperationTypes enum. Cancelling, or a
			// focused item that is not a DisplayVM with a MediaOperationTypes key, leaves the
			// attachments unchanged.
			VendoUIManager.ShowSelectDialog(new EnumDictionaryVM(typeof(MediaOperationTypes)), (dialog) =>
			{
				if (dialog?.FocusedItem is DisplayVM)
				{
					if (((DisplayVM)dialog?.FocusedItem).Key is MediaOperationTypes operationType)
						MediaManager.AddObjectFileToEntity(vm, operationType, vm.AttachmentsAndObjectFiles);
				}
			});
		}

		[UIBrowsable(false)]
		public void DeleteSelectedAttachments(ArticleVM vm)
		{
			AttachmentsAndObjectFilesVM articlePhotosVM = vm.AttachmentsAndObjectFiles as AttachmentsAndObjectFilesVM;
			// Selected rows are cast to attachment items before deletion. If
			// AttachmentsAndObjectFiles is null, a null list is passed on.
			AttachmentsAndObjectFilesController.DeleteItems(
				articlePhotosVM,
				vm.AttachmentsAndObjectFiles?.SelectedRows.Cast<AttachmentsAndObjectFilesVM.AttachmentOrObjectFileItemVM>().ToList());
		}

		public bool CanDeleteSelectedAttachmentsCore(ArticleVM vm)
		{
			// A null SelectedRows makes the lifted comparison null > 0, which is false, so
			// deletion stays disabled. For example, 2 selected rows gives true.
			return vm.AttachmentsAndObjectFiles.SelectedRows?.Count > 0;
		}
	}
}
