/*
 * Lists the positions of one document and calls the id provider at each load, so the list follows
 * the current document id. Enter opens the focused position's card, and afterwards the list and,
 * optionally, the owning document are refreshed.
 */
using Allaren.Collections.ObjectModel;
using TalteZa.Data;
using TalteZa.Models.Documents;
using TalteZa.Modules.Documents.Controllers;
using TalteZa.Modules.Documents.Logic;
using Allaren.UI.ViewModels;
using System;
using Vendo.Entities;
using ELMEVEX.Utils;
using ELMEVEX.UI.Attributes;
using ELMEVEX.UI;
using TalteZa.Entities;

namespace TalteZa.Modules.Documents.ViewModels
{
    [UIController(typeof(DocumentPositionsController))]
    public sealed class DocumentPositionsVM : ListVM
    {
        public DocumentPositionsVM(Func<int> documentIdProvider, Action refreshDocument = null)
            : base(autoLoad: false)
        {
            Guard.ArgumentNotNull(documentIdProvider, nameof(documentIdProvider));
            // At most 100 rows are loaded, and the repository list is filtered through
            // DocumentHelper.ToVisibleOnCardDocumentPositions.
            Items = new ReportSource<DocumentPositionListItemModel, DocumentPositionsItemVM>(
                x => DocumentHelper.ToVisibleOnCardDocumentPositions(UnitOfWork.Instance.DocumentPositionRepository.GetDocumentPositionList(documentIdProvider())),
                x => new DocumentPositionsItemVM(x),
                maxDataLimit: 100);
            // The card callback runs the refresh through WhenNotNull on its result;
            // refreshDocument is optional and is skipped when null.
            EnterAction = () => CardManager.ShowCard<DocumentPosition>(FocusedItemKey, x =>
            {
                x.WhenNotNull(() =>
                {
                    Refresh();
                    refreshDocument?.Invoke();
                });
            });
        }
    }
}
