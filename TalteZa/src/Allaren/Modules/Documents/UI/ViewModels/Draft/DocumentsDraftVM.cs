/*
 * Lists draft documents. The ReportSource loads documents of kind Draft from the document
 * repository, using the search text and the current filter, or null if that filter is not a
 * DocumentListFilter. Each model is wrapped in a DocumentListItemVM, loaded in windows of 100
 * rows. The Enter action opens the focused document and then reloads the list.
 */
using System;
using Zalledor.Resources;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Modules.Core;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Modules.Documents.Data.Models;
using Allaren.Modules.Documents.Data.Repositories;
using Allaren.Modules.Documents.UI.Controllers.Draft;
using Allaren.UI.EntityUI;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Documents.UI.ViewModels.Draft
{
    /// <summary>
    /// Widok listy brudnopisów
    /// </summary>
    [UIController(typeof(DocumentsDraftsController))]
    public sealed class DocumentsDraftVM : ListVM
    {
        #region Construction

        /// <inheritdoc />
        public DocumentsDraftVM() : base(true)
        {
            // Model source
            Items = new ReportSource<DocumentListItemModel, DocumentListItemVM>(
                async _ => VendoUnitOfWork.GetUnit().GetRepository<IDocumentRepository>().GetList(new DocumentsListArgs(new[] { EDocumentKind.Draft }, filter: Filter?.Filter as DocumentListFilter, search: _)),
                x => new DocumentListItemVM(x),
                loadWindowSize: 100);

            EnterAction = async () =>
            {
                // The document is looked up by FocusedItemKey in a new unit of work.
                await VendoEntityUIManager.ShowAsync(VendoUnitOfWork.GetUnit().GetRepository<IDocumentRepository>().Get(FocusedItemKey));
                // Runs only after ShowAsync has completed, so the list shows any change made while
                // the document was open.
                TryRefresh(true);
            };
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override string ToString()
        {
            // The translated "Brudnopis" label is this view's text form.
            return NetTranslationsHelper._TX("Brudnopis");
        }

        #endregion
    }
}
