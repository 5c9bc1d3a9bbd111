/*
 * Detail view model for one order, tied by attribute to OrderController. It lays out a tab group
 * whose active tab name is kept in GroupTabsActiveTab. It offers a general tab and tabs for
 * positions, documents, events and attachments, each with its own CanRead rule. The child list
 * view models are built lazily on first access and cached in fields. Each child gets the order id
 * as a lambda, so it reads the model's current id, which is 0 while there is none. RefreshInner
 * reloads only the list of the tab that is currently active.
 */
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Vendo.API.DTO.Pracownicy.Uprawnienia;
using Vendo.Entities;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Modules.CRM.Events.Controllers;
using TalteZa.Modules.CRM.Events.ViewModels;
using TalteZa.Modules.Documents.Controllers;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.Modules.Media;
using TalteZa.Modules.Orders.Controllers;
using TalteZa.UI.ViewModels;
using TalteZa.Models.CRM;
using Allaren.UI.ViewModels;
using TalteZa.Resources;
using System;
using ELMEVEX.App.Mobile;

namespace TalteZa.Modules.Orders.ViewModels {
    [UIController(typeof(OrderController))]
    public class OrderVM : LogicEntityVM<Order> {

        /// <summary>
        /// Stay null until their property is first read, then hold the same instance for the life
        /// of this view model.
        /// </summary>
        private OrderGeneralVM _general;
        private ListVM _documents;
        private ListVM _events;
        private ListVM _attachmentsAndObjectFiles;
        private ListVM _positions;

        public bool CanWrite => Order.CanWrite(Model);

        [UIGroup(ActiveGroupProperty = nameof(GroupTabsActiveTab))]
        public string GroupTabs => "Tabs";

        [UIBrowsable(false)]
        public string GroupTabsActiveTab { get; set; }


        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(0)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.ThList))]
        public string GroupGeneral => Names.General;

        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(1)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.List))]
        public string GroupPositions => Names.Positions;
        /// <summary>
        /// Shows the positions tab only for created production orders, and only when the permission
        /// table from settings, looked up for HzPozZapotrzebowanie and this order's Type, allows
        /// it.
        /// </summary>
        public bool GroupPositionsCanRead => Model.IsCreated() && Model.EType == EOrderType.Production && SettingsManager.Current.PermissionsWithKinds.TryGetValueDefault(UprawnienieTyp.HzPozZapotrzebowanie, Model.Type);

        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(2)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Documents))]
        public string GroupDocuments => Names.Documents;
        public bool GroupDocumentsCanRead => Model.IsCreated() && VendoPermissionManager.CanAccessDocumentsModule;

        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(3)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.CalendarCheck))]
        public string GroupEvents => Names.Events;
        public bool GroupEventsCanRead => Model.IsCreated() && VendoPermissionManager.CanAccessEventsModule;

        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(4)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Clipboard))]
        public string GroupAttachmentsAndObjectFiles => Names.Attachments;

        public bool GroupAttachmentsAndObjectFilesCanRead => Model.IsCreated();


        [UIGroup(nameof(GroupGeneral))]
        [UILayout()]
        [UILabel(Show = false)]
        public OrderGeneralVM General => GetOrCreateChild(ref _general);


        /// <summary>
        /// Lists every supported document kind except Draft. The order id is read through a lambda
        /// at use time rather than fixed here.
        /// </summary>
        [UIGroup(nameof(GroupDocuments))]
        [UILayout()]
        public ListVM Documents => _documents = _documents ?? new DocumentsVM(SettingsManager.Current.SupportedDocuments.Cast<EDocumentKind>().Except(new EDocumentKind[] { EDocumentKind.Draft }).ToArray(), null, () => Model.Id.GetValueOrDefault(), null);
        public bool DocumentsCanRead => VendoPermissionManager.CanAccessDocumentsModule;

        [UIGroup(nameof(GroupEvents))]
        [UILayout()]
        public ListVM Events => _events = _events ?? new EventsVM(null, () => Model.Id.GetValueOrDefault(),true);
        public bool EventsCanRead => VendoPermissionManager.CanAccessEventsModule;

        [UIGroup(nameof(GroupAttachmentsAndObjectFiles))]
        [UILayout()]
        public ListVM AttachmentsAndObjectFiles => _attachmentsAndObjectFiles = _attachmentsAndObjectFiles ?? new AttachmentsAndObjectFilesVM(() => Model.Id.GetValueOrDefault(), Model.GetDataType());

        [UIGroup(nameof(GroupPositions))]
        [UILayout()]
        public ListVM Positions => _positions ?? (_positions = new OrderPositionsVM(() => Model.Id.GetValueOrDefault(), null));

        public OrderVM(Order model) : base(model) {

        }

        /// <summary>
        /// Accessing a tab's property builds its list if it does not exist yet. General, or no
        /// active tab, matches no case, so nothing is refreshed.
        /// </summary>
        protected override void RefreshInner(Order entity) {
            switch(GroupTabsActiveTab) {
                case nameof(GroupAttachmentsAndObjectFiles): AttachmentsAndObjectFiles.Refresh(); return;
                case nameof(GroupDocuments): Documents.Refresh(); return;
                case nameof(GroupEvents): Events.Refresh(); return;
                case nameof(GroupPositions): Positions.Refresh(); return;
            }
        }

        public override string ToString() => Model.ToString();
    }

}
