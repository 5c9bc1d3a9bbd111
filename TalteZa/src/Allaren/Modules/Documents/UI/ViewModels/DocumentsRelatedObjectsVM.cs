/*
 * Shows, in a modal list window, the records related to one document, narrowed by twelve on/off
 * filter flags. A caller first passes the document id to SetInitializationParameters, then awaits
 * InitializeAsync, which sets up the report source, the Enter action and the filters. The report
 * source reads the stored id and the current filter model each time it fetches, so both must be in
 * place before rows load. Pressing Enter opens the focused record's own entity view and then
 * refreshes the list.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.Utils;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Commands;
using Allaren.Utils;
using Allaren.Collections.ObjectModel;
using Allaren.Framework;
using Allaren.Data;
using Allaren.Data.Entities;
using Allaren.UI.ViewModels;
using Allaren.UI.EntityUI;
using Allaren.Modules.Documents.Data.Models;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Modules.Documents.Data.Repositories;

namespace Allaren.Modules.Documents.UI.ViewModels
{
    [UIWindow(UIWindowType.Modal)]
    [UIController(typeof(DocumentsRelatedObjectsController))]
    public class DocumentsRelatedObjectsVM : ListVM, IInitializeAsync, IInitializeAsyncWithInitialParameters
    {
        #region Fields

        /// <summary>
        /// Id of the document whose related records are queried; it stays 0 until
        /// SetInitializationParameters is called.
        /// </summary>
        private int _documentId;

        #endregion

        /// <summary>
        /// Each flag property reads and writes the matching field on Model, so the filter model,
        /// not this view model, holds the state that reaches the repository query.
        /// </summary>
        [UIIcon(IconProperty = nameof(Icon))]
        public class DocumentsRelatedObjectsFiltersVM : FilterVM<DocumentsRelatedObjectsFiltersModel>
        {
            #region Constructors

            /// <summary>
            /// Passing true to Obsolete makes any direct call of this constructor a compile error,
            /// so callers must go through Create.
            /// </summary>
            [Obsolete("Initalize using AllarenAsyncClassFactory", true)]
            public DocumentsRelatedObjectsFiltersVM()
            {
            }

            #endregion

            #region Properties


            [UILayout(71)]
            [DisplayName("Awiza")]
            public bool Awiza
            {
                get { return Model.Awiza; }
                set { Model.Awiza = value; }
            }

            [UILayout(74)]
            [DisplayName("Generowane")]
            public bool Generowane
            {
                get { return Model.Generowane; }
                set { Model.Generowane = value; }
            }

            [UILayout(77)]
            [DisplayName("Konwersje")]
            public bool Konwersje
            {
                get { return Model.Konwersje; }
                set { Model.Konwersje = value; }
            }

            [UILayout(80)]
            [DisplayName("Korekty")]
            public bool Korekty
            {
                get { return Model.Korekty; }
                set { Model.Korekty = value; }
            }

            [UILayout(83)]
            [DisplayName("Logistyka")]
            public bool Logistyka
            {
                get { return Model.Logistyka; }
                set { Model.Logistyka = value; }
            }

            [UILayout(86)]
            [DisplayName("Magazynowe")]
            public bool Magazynowe
            {
                get { return Model.Magazynowe; }
                set { Model.Magazynowe = value; }
            }

            [UILayout(89)]
            [DisplayName("Pierwotne")]
            public bool Pierwotne
            {
                get { return Model.Pierwotne; }
                set { Model.Pierwotne = value; }
            }

            [UILayout(92)]
            [DisplayName("Plany zlecenia")]
            public bool PlanyZlecenia
            {
                get { return Model.PlanyZlecenia; }
                set { Model.PlanyZlecenia = value; }
            }

            [UILayout(95)]
            [DisplayName("Wersje")]
            public bool Wersje
            {
                get { return Model.Wersje; }
                set { Model.Wersje = value; }
            }

            [UILayout(98)]
            [DisplayName("Zaliczki")]
            public bool Zaliczki
            {
                get { return Model.Zaliczki; }
                set { Model.Zaliczki = value; }
            }

            [UILayout(101)]
            [DisplayName("Zlecenia")]
            public bool Zlecenia
            {
                get { return Model.Zlecenia; }
                set { Model.Zlecenia = value; }
            }

            [UILayout(104)]
            [DisplayName("Źródła realizacji")]
            public bool ZrodlaRealizacji
            {
                get { return Model.ZrodlaRealizacji; }
                set { Model.ZrodlaRealizacji = value; }
            }

            #endregion

            #region Methods

            /// <summary>
            /// Builds the filter through the async factory, which hands the instance its name and
            /// the owning list view model before it is returned.
            /// </summary>
            public static async Task<DocumentsRelatedObjectsFiltersVM> Create(ListVM listVM)
            {
                return await AllarenAsyncClassFactory.Create<DocumentsRelatedObjectsFiltersVM>(x => x.SetInitializationParameters(nameof(DocumentsRelatedObjectsFiltersVM), listVM));
            }

            #endregion
        }

        #region Properties

        /// <summary>
        /// Turns true only when SetInitializationParameters has stored a document id.
        /// </summary>
        public bool ParametersInitializationDone { get; private set; }

        #endregion

        #region Constructors

        public DocumentsRelatedObjectsVM()
            : base(true)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Must run before InitializeAsync, because the query built there reads _documentId on
        /// every fetch.
        /// </summary>
        public void SetInitializationParameters(int documentId)
        {
            _documentId = documentId;
            ParametersInitializationDone = true;
        }

        public async Task InitializeAsync()
        {
            // The fetch lambda ignores its argument and passes the stored id and the current
            // filter model to GetRelatedElements. If Filter is null, or its Filter is not a
            // DocumentsRelatedObjectsFiltersModel, the `as` cast yields null and the repository
            // receives a null filter. Each returned model is wrapped in a RecordInfoVM.
            Items = new ReportSource<RecordInfoModel, RecordInfoVM>(async x => (await AllarenUnitOfWork.Instance.GetRepository<IDocumentRepository>().GetRelatedElements(_documentId, Filter?.Filter as DocumentsRelatedObjectsFiltersModel)).ToList(), x => new RecordInfoVM(x), 100);
            EnterAction = async () =>
            {
                // Does nothing when no row is focused or the focused item is not a RecordInfoVM.
                if (!(FocusedItem is RecordInfoVM recordInfoVM))
                    return;

                await AllarenEntityUIManager.ShowAsync(recordInfoVM.Model.DataType, recordInfoVM.Model.Id);
                // Refreshes after the entity view closes so that changes made there show up in the
                // list.
                TryRefresh(true);
            };

            // Filters are created after Items is assigned, so a fetch that runs before this point
            // sends a null filter.
            await ReInitializeFilters();
        }
        public override async Task ReInitializeFilters()
        {
            // Each call replaces Filter with a new instance bound to this list, so flag values set
            // on the previous filter object are not carried over.
            Filter = await DocumentsRelatedObjectsFiltersVM.Create(this);
        }

        public override string ToString()
        {
            return _TX("Dokumenty skojarzone");
        }

        #endregion
    }
}
