/*
 * Presents one document as a tabbed card with general, positions, attachments and payments tabs.
 * Each tab's child view model is built on first access and cached in its backing field. The
 * positions and attachments tabs become readable only once the model is created, and payments also
 * needs an online app and an invoice or receipt kind. The constructor hooks the attachments list's
 * deleting event so it can veto removing a signature file from a closed document. A refresh
 * reloads only the list behind the tab named in GroupTabsActiveTab.
 */
using System;
using ELMEVEX.ComponentModel;
using ELMEVEX.Data;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.CashRegisters.ViewModels;
using TalteZa.Modules.Documents.Controllers;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Media;
using TalteZa.UI;
using TalteZa.UI.Attributes;
using TalteZa.UI.Lists;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;
using TalteZa.Resources;

namespace TalteZa.Modules.Documents.ViewModels
{
    [UIController(typeof(DocumentController))]
	public class DocumentVM : UI.ViewModels.LogicEntityVM<Document>
	{
        #region Model

        /// <summary>
        /// Writing needs both an unblocked record and the document-level rule to pass; either one
        /// alone disables editing.
        /// </summary>
        public bool CanWrite
            => !IsRecordBlocked && Document.CanWrite(Model);

        public bool IsDraft => Document.IsDraft(Model);

        /// <summary>
        /// Root tab group. The UI stores the selected tab's group property name in
        /// GroupTabsActiveTab, which RefreshInner compares against nameof values.
        /// </summary>
        [UIGroup(ActiveGroupProperty = nameof(GroupTabsActiveTab))]
        public string GroupTabs => "Tabs";

        /// <summary>
        /// Holds a group property name such as "GroupPositions", or null before any tab is
        /// selected. It is hidden from the form.
        /// </summary>
        [UIBrowsable(false)]
        public string GroupTabsActiveTab { get; set; }

        #region TabGeneral

        [UIGroup(nameof(GroupGeneral))]
        [UILayout]
        [UILabel(Show = false)]
        public DocumentGeneralVM General
        {
            get
            {
                // Captured before GetOrCreateChild because the field is non-null after that call.
                // This limits the client setup below to the first creation.
                var isNew = _general == null;
                var r = GetOrCreateChild(ref _general);

                if (isNew)
                {
                    // If the document kind bases client 2 on client 1, the receiver list is
                    // limited to the buyer; otherwise it is reset with null. This runs once per
                    // view model, so a later buyer change does not re-run it here.
                    UIReceiverClientListAttribute.SetClient(DbDictionaries.GetDocumentKind(Model.KindId).Client2BaseOnClient1 ? Model.BuyerClientId : null);
                }

                return r;
            }
        }
        private DocumentGeneralVM _general;

        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(0)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.ThList))]
        public string GroupGeneral => Names.General;
        #endregion

        #region TabPositions
        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(1)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.List))]
        public string GroupPositions => Names.Positions;

        /// <summary>
        /// The positions list is keyed by Model.Id, so the tab stays hidden until the document
        /// exists.
        /// </summary>
        public bool GroupPositionsCanRead => Model.IsCreated();

        [UIGroup(nameof(GroupPositions))]
        [UILayout(RowSizeMode = SizeMode.Fill)]
        [UILabel(Show = false)]
        public DocumentPositionsVM Positions
            => _positions ?? (_positions = new DocumentPositionsVM(() => Model.Id.GetValueOrDefault(), RefreshModel));
        private DocumentPositionsVM _positions;
        #endregion

        #region TabAttachmentsObjectFiles
        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(2)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Clipboard))]
        public string GroupAttachmentsObjectFiles => Names.Attachments;

        public bool GroupAttachmentsObjectFilesCanRead => Model.IsCreated();


        [UIGroup(nameof(GroupAttachmentsObjectFiles))]
        [UILayout]
        public ListVM AttachmentsAndObjectFiles
        {
            get
            {
                if(_objectFiles == null)
                {
                    // Same lazy id read as positions; the data type tells the list which entity
                    // kind the files belong to.
                    _objectFiles = new AttachmentsAndObjectFilesVM(() => (this.Model.Id.GetValueOrDefault()), this.Model.GetDataType());
                }
                return _objectFiles;
            }
        }

        private ListVM _objectFiles;
        #endregion

        #region TabPayments
        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(3)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Clipboard))]
        public string GroupPayments => Names.Payments;
        /// <summary>
        /// All three must hold: created, online, and kind Invoice or Receipt; for example, an
        /// offline invoice hides the tab.
        /// </summary>
        public bool GroupPaymentsCanRead => Model.IsCreated() && AppContext.IsOnline &&
            Model.EKindId.In(EDocumentKind.Invoice, EDocumentKind.Receipt);

        [UIGroup(nameof(GroupPayments))]
        [UILayout]
		public ListVM Payments
		{
            get
            {
                if (_payments == null)
                {
                    // The id is read lazily through the lambda, like the other tabs.
                    _payments = new SettlementsVM(null, () => Model.Id.GetValueOrDefault());
                }
                return _payments;
            }
        }
        private ListVM _payments;

        #endregion

        #endregion

        #region ViewModel

        public DocumentVM(Document model)
            : base(model)
        {
            (this.AttachmentsAndObjectFiles as AttachmentsAndObjectFilesVM).DeletingItem += DocumentVM_DeletingItem;
        }

        private void DocumentVM_DeletingItem(object sender, AttachmentsAndObjectFilesVM.AttachmentOrObjectFileDeletingEventArgs e)
        {
           
            // Throwing is how the delete is blocked. Only signature files on closed documents are
            // refused; any other file, or any file on an open document, passes.
            if (Model.IsClosed && SignaturePadManager.IsSignatureFileName(e.Item.Name))
                throw new Exception("Nie można usunąć pliku podpisu z zamkniętego dokumentu");
        }

        protected override void RefreshInner(Document entity)
        {
            // Only the visible tab reloads. When the general tab is active or no tab is set,
            // nothing is reloaded here.
            if (GroupTabsActiveTab == nameof(GroupPositions))
                Positions.Refresh();
            else if (GroupTabsActiveTab == nameof(GroupAttachmentsObjectFiles))
                AttachmentsAndObjectFiles.Refresh();
            else if (GroupTabsActiveTab == nameof(GroupPayments))
                Payments.Refresh();
        }

        public override string ToString()
        {
            // The card title is the display name of the document kind, not its number.
            return DocumentHelper.GetKindName(Model.EKindId);
        }

        #endregion
    }
}
