/*
 * Backs the draft document window: a tabbed card with general data, positions and attachments
 * around a Document model. Its children are built in InitializeAsync, after the base
 * initialization, and both read the model through delegates rather than copies. The general page
 * gets a delegate returning Model. The positions list gets this view model, the model's id and a
 * callback that refreshes the offline model after a position is edited. Refreshing the window
 * reloads only the positions list. The obsolete-as-error parameterless constructor makes direct
 * construction a compile error, so instances come from VendoAsyncClassFactory.
 */
using System;
using System.Threading.Tasks;
using Zalledor.Resources;
using Newtonsoft.Json;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Data.Attributes;
using Allaren.Framework;
using Allaren.Modules.Core;
using Allaren.Modules.Core.Data.Repositories;
using Allaren.Modules.Core.Logic;
using Allaren.Modules.Core.Models;
using Allaren.Modules.Core.UI;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Modules.Documents.Data.Models;
using Allaren.Modules.Documents.Data.Repositories;
using Allaren.Modules.Documents.Logic;
using Allaren.Modules.Documents.UI.Controllers.Draft;
using Allaren.UI;
using Allaren.UI.ViewModels;
using TalteZa.UI.ViewModels;

namespace Allaren.Modules.Documents.UI.ViewModels.Draft
{
    /// <summary>
    /// Widok brudnopisu
    /// </summary>
    [UIWindow(UIWindowType.Internal)]
    [UIController(typeof(DocumentDraftController))]
    public class DocumentDraftVM : LogicEntityVM<Document>
    {
        #region Variables

        private DocumentDraftGeneralVM _general;
        private ListVM _positions;

        #endregion

        #region Properties

        #region Groups

        /// <summary>
        /// The tab container; the name of its open tab is kept in GroupTabsActiveTab.
        /// </summary>
        [UIGroup(ActiveGroupProperty = nameof(GroupTabsActiveTab))]
        public string GroupTabs => "Tabs";

        [UIBrowsable(false)]
        public string GroupTabsActiveTab { get; set; }


        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(0)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.ThList))]
        [System.ComponentModel.DisplayName("Dane")]
        public string GroupGeneral => NetTranslationsHelper._TX("Dane");
        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(1)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.List))]
        public string GroupPositions => NetTranslationsHelper._TX("Pozycje");

        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(2)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Clipboard))]
        public string GroupObjectFiles => NetTranslationsHelper._TX("Załączniki");

        #endregion


        [UIGroup(nameof(GroupGeneral))]
        [UILayout(44)]
        [UILabel(Show = false)]
        [System.ComponentModel.DisplayName("Dane")]
        public DocumentDraftGeneralVM General { get; private set; }

        [UIGroup(nameof(GroupPositions))]
        [UILayout(50, RowSizeMode = SizeMode.Percentage)]
        [UILabel(Show = false)]
        [System.ComponentModel.DisplayName("Pozycje")]
        public ListVM Positions { get; private set; }


        #endregion

        #region Methods

        /// <summary>
        /// The entity argument is not used; only the positions list reloads, and the general page
        /// is left as it is.
        /// </summary>
        protected override void RefreshInner(Document entity)
        {
            // Pozycje
            Positions.Refresh();
        }

        public override string ToString()
        {
            // The window's text is the name of the model's document kind.
            return DocumentHelper.GetKindName(Model.EKindId);
        }

        #endregion

        #region Construction

        /// <inheritdoc />
        [Obsolete("Initalize using VendoAsyncClassFactory", true)]
        public DocumentDraftVM()
        {
        }

        /// <inheritdoc />
        public override async Task InitializeAsync()
        {
            // The base initialization runs first, so Model is in place before the children are
            // created below.
            await base.InitializeAsync();

            General = await VendoAsyncClassFactory.Create<DocumentDraftGeneralVM>(new Func<DocumentDraftGeneralVM, Task>(async x => await x.SetInitializationParameters(() => Model)));
            // An unsaved document has no Id, so the provider gives 0 until the model gets one.
            Positions = new DocumentDraftPositionsVM(this, () => Model.Id.GetValueOrDefault(), async () => RefreshOfflineModel());

            // Both children are registered with the same flag.
            SetChild(General, true);
            SetChild(Positions, true);
        }

        #endregion
    }
}
