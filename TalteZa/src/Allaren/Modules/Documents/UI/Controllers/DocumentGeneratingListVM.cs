/*
 * Lists the positions of one document so they can be picked while a new document is generated from
 * it. The caller first passes the document id through SetInitializationParameters. InitializeAsync
 * then turns on multi-select, loads the document, builds a paged source of its positions and
 * selects every loaded row. SelectedPositions exposes the current selection as item view models.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Modules.Documents.Data.Models;
using Allaren.Modules.Documents.Data.Repositories;
using Allaren.Modules.Documents.Logic;
using Vendo.Sales.ViewModels;
using Allaren.UI.ViewModels;
using Vendo.ViewModels;

namespace Allaren.Modules.Documents.UI.Controllers
{
    [UIController(typeof(DocumentGeneratingListController))]
    public class DocumentGeneratingListVM : ListVM, IInitializeAsync, IInitializeAsyncWithInitialParameters
    {
        private int _documentId;
        public bool ParametersInitializationDone { get; private set; }

        public override bool PersistSettings => false;

        public IList<DocumentGeneratingItemVM> SelectedPositions
        {
            // Builds a new list on each read and returns null while SelectedRows is null.
            get { return SelectedRows?.Cast<DocumentGeneratingItemVM>().ToList(); }
        }


        [Obsolete("Initalize using VendoAsyncClassFactory", true)]
        public DocumentGeneratingListVM() : base(true)
        {

        }

        public async Task InitializeAsync()
        {
            IsMultipleSelectMode = true;
            await SetIsSelectMode(true);

            var documentOpt = VendoUnitOfWork.Instance.GetRepository<IDocumentRepository>().Get(_documentId);
            // A missing document stops initialization with a localized exception before any items
            // are built.
            var document = documentOpt ?? throw new Exception(_TX("Nie można pobrać rekordu lub rekord nie istnieje"));

            // Positions are requested for the stored id together with the document's kind. Each
            // one is wrapped in an item view model and filtered through
            // DocumentHelper.ToVisibleOnCardDocumentPositions.
            Items = new ReportSource<DocumentPositionListItemModel, DocumentGeneratingItemVM>(
                x => Task.FromResult(VendoUnitOfWork.Instance.GetRepository<IDocumentPositionRepository>().GetList(new DocumentPositionsListArgs(_documentId, document.EKindId))),
                x => new DocumentGeneratingItemVM(x),
                100, DocumentHelper.ToVisibleOnCardDocumentPositions);

            await PrepareAsync();

            // This runs after PrepareAsync, so every loaded row starts out selected.
            SelectedRows = (Items as IList).Cast<object>().ToList();
        }

        /// <summary>
        /// Must be called before InitializeAsync, because the document id is only read there.
        /// </summary>
        public void SetInitializationParameters(int documentId)
        {
            this._documentId = documentId;
            ParametersInitializationDone = true;
        }
    }
}
