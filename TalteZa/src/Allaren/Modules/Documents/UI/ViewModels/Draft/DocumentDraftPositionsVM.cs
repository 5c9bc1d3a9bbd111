/*
 * Shows the positions of a draft document as a list and opens a position's card when Enter is
 * pressed. Each load asks the document position repository for the id the caller's provider
 * returns at that moment and for the kind of the context's model. Each row is wrapped in a list
 * item view model bound to that same model, and the rows are numbered before display. When a card
 * closes with a result, the list reloads and then the optional document refresh callback is
 * awaited.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using FenraNix.UI.Annotations;
using Allaren.Utils;
using Allaren.Collections.ObjectModel;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Data;
using Allaren.Modules.Warehouses.Data.Entities;
using Allaren.Modules.Documents.Data.Repositories;
using Allaren.UI.EntityUI;
using Allaren.Modules.Documents.Data.Models;
using Allaren.Collections;
using Allaren.Data.Entities;
using Vendo.ComponentModel;
using Allaren.Modules.Documents;
using Allaren.Framework;
using Allaren.Data.Entities.Core;
using Allaren.Modules.Documents.UI.Controllers.Draft;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Documents.UI.ViewModels.Draft
{
	[UIController(typeof(DocumentDraftPositionsController))]
	public class DocumentDraftPositionsVM : ListVM
	{
		public DocumentDraftVM Context { get; }
		public DocumentDraftPositionsVM(DocumentDraftVM context, Func<int> documentIdProvider, Func<Task> refreshDocument = null) :
			base(false)
		{
			// Both the context and the id provider are required, but refreshDocument may be null.
			VendoGuard.ArgumentNotNull(documentIdProvider, nameof(documentIdProvider));
			VendoGuard.ArgumentNotNull(context, nameof(context));
			this.Context = context;

			this.Items = new ReportSource<DocumentPositionListItemModel, DocumentPositionListItemVM>(x => Task.FromResult<IList<DocumentPositionListItemModel>>(VendoUnitOfWork.GetUnit(false).GetRepository<IDocumentPositionRepository>().GetList(new DocumentPositionsListArgs(documentIdProvider.Invoke(), Context.Model.EKindId))), x => new DocumentPositionListItemVM(x, Context.Model), 100, ToDocumentPositions);
			this.EnterAction = async () =>
				{
					// The focused row's key is used to read the full position entity, which is
					// marked as a draft position before its card opens.
					var docPos = VendoUnitOfWork.GetUnit(false).GetRepository<IDocumentPositionRepository>().Get(this.FocusedItemKey);
					docPos.IsDraftPosition = true;
					var model = await VendoEntityUIManager.ShowAsync(docPos);
					// A null model means the card closed without a result, so neither the list nor
					// the document is refreshed.
					if (model == null) return;
					TryRefresh(true);

					// With no callback this awaits an already completed task.
					await (refreshDocument?.Invoke() ?? Task.CompletedTask);
				};
		}
		/// <summary>
		/// Numbers the rows from 1 in list order, so three rows get 1, 2 and 3. The copy holds the
		/// same item objects, so the numbers set here appear in the returned list.
		/// </summary>
		IList<DocumentPositionListItemModel> ToDocumentPositions(IList<DocumentPositionListItemModel> list)
		{
			var result = list.ToList();

			foreach (var item in list)
			{
				item.Index = result.IndexOf(item) + 1;
			}
			return result;
		}
	}
}
