/*
 * Lists the positions of a draft document from the offline repository and numbers them in list
 * order. Enter opens the draft position card for the focused row; afterwards the list is refreshed
 * and the owning document's refresh delegate is invoked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.UI.Attributes;
using Allaren.Collections.ObjectModel;
using TalteZa.Data;
using TalteZa.Models.Documents;
using TalteZa.Modules.Documents.Controllers;
using TalteZa.Modules.Documents.Logic;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.Documents.ViewModels
{
    [UIController(typeof(DocumentDraftPositionsController))]
    public class DocumentDraftPositionsVM : ListVM
    {
        public DocumentDraftPositionsVM(Func<int> documentIdProvider, Action refreshDocument = null)
            : base(false)
        {
            ELMEVEX.Utils.Guard.ArgumentNotNull(documentIdProvider, nameof(documentIdProvider));

            // documentIdProvider is called inside the loader, so each load uses the current
            // document id rather than the id at construction.
            Items = new ReportSource<DocumentPositionListItemModel, DocumentPositionsItemVM>(x => ToDocumentPositions(UnitOfWork.s_offline.DocumentPositionRepository.GetDocumentPositionList(documentIdProvider())), x => new DocumentPositionsItemVM(x));
            
            EnterAction = () => CardManager.ShowDocumentDraftPositionCard(FocusedItemKey, o =>
            {
                o.WhenNotNull(() =>
                {
                    Refresh();
                    refreshDocument?.Invoke();
                });
            });
        }

        IList<DocumentPositionListItemModel> ToDocumentPositions(IList<DocumentPositionListItemModel> list)
        {
            var positions = list.ToList();
            foreach (var item in list)
            {
                // Index is the 1-based list order, so the third position gets 3. The items are
                // numbered in place, and the same objects are returned in a new list.
                item.Index = positions.IndexOf(item) + 1;
            }
            return positions;
        }
    }
}
