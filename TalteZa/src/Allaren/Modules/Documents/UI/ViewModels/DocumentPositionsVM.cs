/*
 * Lists the positions of one document and opens a chosen position for editing. The constructor
 * wires a report source that, on each load, asks the document position repository for the list of
 * the document whose id the supplied provider returns at that moment. It wraps each row in a list
 * item VM tied to the context document's model, and also hands the source a value of 100 and
 * DocumentHelper.ToVisibleOnCardDocumentPositions. Pressing enter shows the focused position and
 * then refreshes the owning document if a callback was given.
 */
using System;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Modules.Documents.Data.Models;
using Allaren.Modules.Documents.Data.Repositories;
using Allaren.Modules.Documents.Logic;
using Allaren.Modules.Documents.UI.Controllers;
using Allaren.UI.EntityUI;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.Modules.Documents.UI.ViewModels
{
    [UIController(typeof(DocumentPositionsController))]
    public sealed class DocumentPositionsVM : ListVM
    {
        /// <summary>
        /// Null when the caller passed no callback; entering a position then only opens it.
        /// </summary>
        private readonly Func<Task> _refreshDocument;

        public DocumentVM Context { get; }

        public override bool PersistListSettings => true;

        /// <summary>
        /// Null when the context or its model is null; otherwise the model's kind id separates view
        /// instances.
        /// </summary>
        public override string ViewInstanceId => Context?.Model?.KindId.ToString();

        public DocumentPositionsVM(DocumentVM context, Func<int> documentIdProvider, Func<Task> refreshDocument = null)
            : base(true)
        {
            this._refreshDocument = refreshDocument;

            VendoGuard.ArgumentNotNull(documentIdProvider, nameof(documentIdProvider));
            VendoGuard.ArgumentNotNull(context, nameof(context));

            this.Context = context;

            // The id is read through the provider inside the loader, not captured once, so each
            // reload follows the current document id.
            this.Items = new ReportSource<DocumentPositionListItemModel, DocumentPositionListItemVM>(
                x => Task.FromResult(VendoUnitOfWork.Instance.GetRepository<IDocumentPositionRepository>().GetDocumentPositionList(documentIdProvider())),
                x => new DocumentPositionListItemVM(x, this.Context.Model), 100, DocumentHelper.ToVisibleOnCardDocumentPositions);

            this.EnterAction = async () => await OnEnterActionAsync();
        }

        private async Task OnEnterActionAsync()
        {
            // The refresh runs only after this task completes.
            await VendoEntityUIManager.ShowAsync<DocumentPosition>(this.FocusedItemKey);

            if (this._refreshDocument != null)
                await this._refreshDocument.Invoke();
        }
    }
}
