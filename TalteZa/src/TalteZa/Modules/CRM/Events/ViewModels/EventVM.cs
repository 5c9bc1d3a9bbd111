/*
 * View model for a single CRM event, shown as tabs. It covers general data, child events,
 * attachments, email, email attachments, employees and documents. Each tab has a CanRead rule
 * based on whether the event is saved, has a mail, or belongs to a case or order. Most tab
 * contents are created lazily on first access and then cached in a backing field. CanWrite
 * combines the record lock, the realization state and a per-kind owner/creator restriction.
 * Refreshing reloads only the attachments or documents tab, and only when it is the active one.
 */
using System;

using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;

using Allaren.API.DTO.CRM;
using TalteZa.Data;
using TalteZa.Modules.CRM.Events.Controllers;
using TalteZa.Modules.CRM.Events.Data;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.Modules.Media;
using TalteZa.Resources;
using TalteZa.UI.ViewModels;
using Allaren.Logic;
using Allaren.UI.ViewModels;
using System.Resources;
using System.Collections.Generic;
using TalteZa.Entities;
using TalteZa.Models;

namespace TalteZa.Modules.CRM.Events.ViewModels
{
    [UIController(typeof(EventController))]
    public class EventVM : LogicEntityVM<Entities.Event>
    {
        public bool CanWrite => !IsRecordBlocked && this.Model.ERealizationState == ZdarzenieStanRealizacji.ToDo && CheckEditOnlyByOwnerOrCreator();

        #region Tabs

        [UIGroup(ActiveGroupProperty = nameof(GroupTabsActiveTab))]
        public string GroupTabs => "Tabs";

        /// <summary>
        /// Holds the name of the selected tab, which RefreshInner compares against tab property
        /// names.
        /// </summary>
        [UIBrowsable(false)]
        public string GroupTabsActiveTab { get; set; }


        [UIGroup(groupName: nameof(GroupTabs), isDefinition: true)]
        [UILayout(order: 0)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.ThList))]
        public string GroupGeneral => Resources.Names.General;


        [UIGroup(groupName: nameof(GroupTabs), isDefinition: true)]
        [UILayout(order: 1)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Tasks))]
        public string GroupChildEvents => Resources.Names.Events;

        /// <summary>
        /// `&amp;&amp;` binds tighter than `||`. The tab is readable for a saved case, or for any
        /// event with an order that sits in the order structure, whether saved or not.
        /// </summary>
        public bool GroupChildEventsCanRead => this.Model.IsCreated() && this.Model.IsCase ||
                                               this.Model.OrderId != null && this.Model.IsInOrderStructure;


        [UIGroup(groupName: nameof(GroupTabs), isDefinition: true)]
        [UILayout(order: 2)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Clipboard))]
        public string GroupAttachmentsAndObjectFiles => Resources.Names.Attachments;

        public bool GroupAttachmentsAndObjectFilesCanRead => this.Model.IsCreated();


        [UIGroup(groupName: nameof(GroupTabs), isDefinition: true)]
        [UILayout(order: 3)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Email))]
        public string GroupEmail => Resources.Names.Email;

        public bool GroupEmailCanRead => this.Model.IsCreated() && this.Model.MailId != null;


        [UIGroup(groupName: nameof(GroupTabs), isDefinition: true)]
        [UILayout(order: 4)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Paperclip))]
        public string GroupEmailAttachments => Resources.Names.EventVM_GroupEmailAttachments_Zalaczniki_Email;

        public bool GroupEmailAttachmentsCanRead => this.Model.IsCreated() && this.Model.MailId != null;


        [UIGroup(groupName: nameof(GroupTabs), isDefinition: true)]
        [UILayout(order: 5)]
        public string GroupEmployees => Resources.Names.Employees;

        public bool GroupEmployeesCanRead => AppContext.IsOnline && this.Model.IsCreated();


        [UIGroup(groupName: nameof(GroupTabs), isDefinition: true)]
        [UILayout(order: 6)]
        public string GroupDocuments => Resources.Names.Documents;

        public bool GroupDocumentsCanRead => this.Model.IsCreated();


        #endregion

        #region Tabs content

        [UIGroup(groupName: nameof(GroupGeneral))]
        [UILayout]
        public EventGeneralVM General => GetOrCreateChild(ref this._general);
        EventGeneralVM _general;



        [UIGroup(groupName: nameof(GroupAttachmentsAndObjectFiles))]
        [UILayout]
        public ListVM AttachmentsAndObjectFiles
        {
            get
            {
                if (_attachments == null)
                {
                    // The Id is read through a delegate, so an Id assigned after saving is seen
                    // later. An unsaved event yields 0.
                    _attachments = new AttachmentsAndObjectFilesVM(() => Model.Id.GetValueOrDefault(), Allaren.API.DTO.TypDanychRekordu.Zdarzenie);
                }
                return _attachments;
            }
        }
        ListVM _attachments;




        [UIGroup(groupName: nameof(GroupEmail))]
        [UILayout]
        public EmailVM Email => GetOrCreateChild(ref this._email, () => new EmailVM(Model.Mail), EmailCanRead);
        EmailVM _email;

        public bool EmailCanRead => Model.Mail != null;


        [UIGroup(groupName: nameof(GroupEmailAttachments))]
        [UILayout]
        public ListVM EmailAttachments
        {
            get
            {
                // Without a mail there is no list. Once created, the list keeps the MailId it was
                // built with.
                if (Model.MailId == null)
                {
                    return null;
                }

                if (_emailAttachments == null)
                {
                    _emailAttachments = new EmailAttachmentsVM(Model.MailId.Value);
                }
                return _emailAttachments;
            }
        }
        ListVM _emailAttachments;

        public bool EmailAttachmentsCanRead => Model.MailId != null;


        /// <summary>
        /// Cases list their contained events, and other events list their child events. Both share
        /// `_events`, so whichever list is built first is kept. `Model.Id.Value` throws for an
        /// unsaved event.
        /// </summary>
        [UIGroup(groupName: nameof(GroupChildEvents))]
        [UILayout]
        public ListVM Events => Model.IsCase ?
            GetOrCreateChild(ref this._events, () => new EventsInCaseVM(Model.Id.Value), EventsCanRead) :
            GetOrCreateChild(ref this._events, () => new EventChildEventsVM(Model.Id.Value), EventsCanRead);
        ListVM _events;

        public bool EventsCanRead => this.Model.IsCreated();



        [UIGroup(groupName: nameof(GroupEmployees))]
        [UILayout]
        public ListVM Employees => GetOrCreateChild(ref this._employees, () => new EventEmployeesVM(Model.Id.Value, Model.OwnerEmployeeId));
        ListVM _employees;

        [UIGroup(groupName: nameof(GroupDocuments))]
        [UILayout]
        public ListVM Documents => GetOrCreateChild(ref this._documents, () => new DocumentsVM(null, null, null, () => Model.Id.Value));
        ListVM _documents;

        #endregion

        /// <summary>
        /// Reading the property builds the attachments list immediately, so the deletion hook is in
        /// place before any delete. The cast relies on the getter creating an
        /// AttachmentsAndObjectFilesVM.
        /// </summary>
        public EventVM(Entities.Event entity) : base(entity)
        {
            ((AttachmentsAndObjectFilesVM)this.AttachmentsAndObjectFiles).DeletingItem += EventVM_DeletingItem;
        }

        private void EventVM_DeletingItem(object sender, AttachmentsAndObjectFilesVM.AttachmentOrObjectFileDeletingEventArgs e)
        {
            // A signature file attached to a done event may not be removed. The handler rejects
            // the deletion by throwing.
            if (Model.ERealizationState == ZdarzenieStanRealizacji.Done && SignaturePadManager.IsSignatureFileName(e.Item.Name))
            {
                throw new Exception("Nie można usunąć pliku podpisu z wykonanego zdarzenia");
            }
        }


        public override string ToString()
        {
            // Falls back to the kind's name when the event has no number. A null kind becomes 0.
            return Model.Number ?? DbDictionaries.GetEventKind(Model.GetKind().GetValueOrDefault()).Name;
        }

        /// <summary>Reads the event's employees again (after one was added, changed or removed in the Allaren employees list).</summary>
        public void RefreshEventEmployes() => Employees.Refresh();

        protected override void RefreshInner(Event entity)
        {
            // Only the attachments and documents tabs are reloaded, and only when active. Other
            // tabs are left as they are.
            var group = GroupTabsActiveTab;

            if (group == nameof(GroupAttachmentsAndObjectFiles))
            {
                AttachmentsAndObjectFiles.Refresh();
            }
            else if (group == nameof(GroupDocuments))
            {
                Documents.Refresh();
            }
        }


        internal bool CheckRequiredFields()
        {
            return General.CheckRequiredFields();
        }

        /// <summary>
        /// The restriction applies only to kinds flagged EditOnlyByOwnerAndCreator. Then the user
        /// passes as creator, as a member of the owning department, or as owner employee. For
        /// example, user 7 with creator 3, department 0 and owner 7 passes on the last check. A
        /// department id of 0 never matches.
        /// </summary>
        private bool CheckEditOnlyByOwnerOrCreator()
        {
            IEventKind kind = DbDictionaries.GetEventKind(Model.KindId);

            int? employeeId = ProfileManager.Instance.Profile.AllarenUserID;
            int? departmentId = ProfileManager.Instance.Profile.AllarenDepartmentId;

            if (!kind.EditOnlyByOwnerAndCreator)
            {
                return true;
            }

            if (Model.CreatorId == employeeId)
            {
                return true;
            }

            if (Model.OwnerDepartmentId != null && Model.OwnerDepartmentId != 0 && departmentId == Model.OwnerDepartmentId)
            {
                return true;
            }

            if (Model.OwnerEmployeeId != null && Model.OwnerEmployeeId == employeeId)
            {
                return true;
            }

            return false;
        }

    }
}
