/*
 * Lists documents of the Draft kind, using the repository of the offline unit of work. It narrows
 * the list by the current filter only when that filter is a DocumentListFilter. Each row is
 * wrapped in a DocumentsItemVM. Pressing Enter opens the focused draft's card and reloads the list
 * when the card returns a result.
 */
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Models;
using TalteZa.Modules.Documents.Controllers;
using TalteZa.Modules.Documents.Logic;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;
using ELMEVEX.UI.Attributes;
using Allaren.Collections.ObjectModel;

namespace TalteZa.Modules.Documents.ViewModels
{
    [UIController(typeof(DocumentsDraftsController))]
    public sealed class DocumentsDraftVM : ListVM
    {        
        public DocumentsDraftVM()
            : base(true)
        {
            Items = new ReportSource<DocumentListItemModel, DocumentsItemVM>(
                x => UnitOfWork.s_offline.DocumentRepository.GetDocumentList(
                    new[] { EDocumentKind.Draft },
                    null,
                    null,
                    null,
                    x,
                    Filter?.Filter as DocumentListFilter
                    ),
                x => new DocumentsItemVM(x)
            );

            // Refresh runs only for a non-null result from the card, so closing it without one
            // leaves the list as it was.
            EnterAction = () => CardManager.ShowDocumentDraftCard(FocusedItemKey, o => o.WhenNotNull(() => Refresh()));
        }
    }
}
