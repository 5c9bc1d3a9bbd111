/*
 * Presents a draft document as tabs for general data, positions and attachments, with child view
 * models created on first access. Refreshing the draft refreshes its position list. The position
 * list in turn calls RefreshOfflineModel when a position card returns a result, so position edits
 * reach back to the document.
 */
using System.Collections.Generic;
using ELMEVEX.UI.Attributes;
using ELMEVEX.Utils;
using Allaren.Collections.ObjectModel;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Models;
using TalteZa.Models.Documents;
using TalteZa.Modules.Documents.Controllers;
using TalteZa.Modules.Documents.Logic;
using TalteZa.UI.ViewModels;
using Allaren.UI;
using Allaren.UI.ViewModels;
using Allaren.Utils;
using Res = TalteZa.Resources.Names;

namespace TalteZa.Modules.Documents.ViewModels
{
    [UIController(typeof(DocumentDraftController))]
    public class DocumentDraftVM : LogicEntityVM<Document>
    {
        private DocumentDraftGeneralVM _general = null;
        private ListVM _positions = null;
        private ListVM _objectFiles = null;

        [UIGroup(ActiveGroupProperty = nameof(GroupTabsActiveTab))]
        public string GroupTabs => "Tabs";

        [UIBrowsable(false)]
        public string GroupTabsActiveTab { get; set; }

        [UIGroup(nameof(GroupTabs))]
        [UILayout(0)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.ThList))]
        public string GroupGeneral => Res.General;

        [UIGroup(nameof(GroupTabs))]
        [UILayout(1)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.List))]
        public string GroupPositions => Res.Positions;

        [UIGroup(nameof(GroupTabs))]
        [UILayout(2)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Clipboard))]
        public string GroupObjectFiles => Res.Attachments;

        [UIGroup(nameof(GroupGeneral))]
        [UILayout]
        [UILabel(Show = false)]
        public DocumentDraftGeneralVM General => GetOrCreateChild(ref _general);

        /// <summary>
        /// An unsaved document with a null Id gives 0. Because the id is read through a lambda, the
        /// list uses the real Id once the document has one.
        /// </summary>
        [UIGroup(nameof(GroupPositions))]
        [UILayout(RowSizeMode = SizeMode.Fill)]
        [UILabel(Show = false)]
        public ListVM Positions => _positions = _positions ?? new DocumentDraftPositionsVM(() => Model.Id ?? 0, () => RefreshOfflineModel());
        
        protected override void RefreshInner(Document entity)
        {
            Positions.Refresh();
        }

        public override string ToString()
        {
            // The caption is the kind name taken from EKindId, not the document number.
            return DocumentHelper.GetKindName(Model.EKindId);
        }

        public DocumentDraftVM(Lite.Entities.Document model)
            : base(model)
        {
        }
    }
}
