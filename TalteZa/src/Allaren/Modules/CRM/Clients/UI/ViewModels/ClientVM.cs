/*
 * Builds the workspace card of one client: a general data page plus people, articles, documents,
 * events and files pages. InitializeAsync first runs the base initialization, then creates each
 * page through VendoAsyncClassFactory and links it to this card's Model. General and the lists get
 * lambdas that read Model or its id at the moment they are called. Articles instead receives the
 * id as it stands during initialization. Each *CanRead property is false while the client is not
 * yet created; all but the files page also need a permission or module access. The files page is
 * built lazily on first read.
 */
using System;
using System.Collections.Generic;
using Allaren.Data.Entities.Core;
using Allaren.UI.ViewModels;
using FenraNix.UI.Annotations;
using Allaren.Modules.CRM.Clients.Data.Entities;
using Allaren.Modules.CRM.Clients.UI.Controllers;
using System.Threading.Tasks;
using System.ComponentModel;
using Allaren.Framework;
using Allaren.Modules.CRM.Stations.UI.ViewModels;
using Allaren.Modules.CRM.Events.UI.ViewModels;
using Allaren.Modules.Documents.UI.ViewModels;
using Allaren.Modules.Warehouses.UI.ViewModels;
using Allaren.Modules.CRM.ClientPeople.UI.ViewModels;
using Vendo.Document.UI.ViewModels;
using System.Linq;
using Allaren.Modules.CRM.Events.Data.Entities;
using Allaren.Modules.CRM.Events.Logic;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Data;
using Allaren.Data.Entities;
using Vendo.API.DTO;
using Allaren.Modules.Media.UI.ViewModels;
using Allaren.UI;

namespace Allaren.Modules.CRM.Clients.UI.ViewModels
{
    /// <summary>
    /// Główny widok klienta
    /// </summary>
    [UIWindow(UIWindowType.Workspace)]
    [UIController(typeof(Controllers.ClientController))]
    public class ClientVM : RecordVM<Client>
    {
        /// <summary>
        /// Backing field for AttachmentsAndObjectFiles; it stays null until that property is first
        /// read, then holds the same list for the life of the card.
        /// </summary>
        private ListVM _attachments;

        protected override RecordVMMode ViewMode => RecordVMMode.Workspace;

        [DisplayName("Dane")]
        [RecordPage(35, LoadOnStart = true)]
        [UIIcon(typeof(AppIcons), "ThList")]
        [UILabel(Show = false)]
        public ClientGeneralVM General { get; private set; }

        [DisplayName("Ludzie")]
        [RecordPage(41)]
        [UIIcon(typeof(AppIcons), "AddressCard")]
        public ListVM People { get; private set; }
        /// <summary>
        /// False for a client that is not yet created, whatever the permissions, so a new record
        /// cannot show people that have no owner yet.
        /// </summary>
        public bool PeopleCanRead => Model.IsCreated() && VendoPermissionManager.HasPermission(API.DTO.Pracownicy.Uprawnienia.UprawnienieTyp.KlienciLudzieKlientaOdczyt);

        [DisplayName("Towary")]
        [RecordPage(47)]
        [UIIcon(typeof(AppIcons), "Articles")]
        public ListVM Articles { get; private set; }
        /// <summary>
        /// Both permissions are required: reading articles alone, without reading their prices,
        /// keeps the page closed.
        /// </summary>
        public bool ArticlesCanRead => Model.IsCreated() && VendoPermissionManager.HasPermission(API.DTO.Pracownicy.Uprawnienia.UprawnienieTyp.TowaryOdczyt) && VendoPermissionManager.HasPermission(API.DTO.Pracownicy.Uprawnienia.UprawnienieTyp.TowaryCenyOdczyt);

        [DisplayName("Dokumenty")]
        [RecordPage(53)]
        [UIIcon(typeof(AppIcons), "File")]
        public ListVM Documents { get; private set; }
        public bool DocumentsCanRead => Model.IsCreated() && VendoPermissionManager.CanAccessDocumentsModule;

        [DisplayName("Zdarzenia")]
        [RecordPage(59)]
        [UIIcon(typeof(AppIcons), "CalendarAlt")]
        public ListVM Events { get; private set; }
        public bool EventsCanRead => Model.IsCreated() && VendoPermissionManager.CanAccessEventsModule;

        [DisplayName("Pliki")]
        [RecordPage(65)]
        public ListVM AttachmentsAndObjectFiles => _attachments ??= new AttachmentsAndObjectFilesVM<Client>(this);
        public bool AttachmentsAndObjectFilesCanRead => Model.IsCreated();

        /// <summary>
        /// Marked obsolete as an error, so any direct call of this constructor fails to compile and
        /// instances have to come from the factory instead.
        /// </summary>
        [Obsolete("Initalize using VendoAsyncClassFactory", true)]
        public ClientVM() { }

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            // The lambda returns Model each time it is called, so the page sees the card's current
            // entity rather than a copy taken here.
            General = await VendoAsyncClassFactory.Create<ClientGeneralVM>(x =>
                      x.SetInitializationParameters(() => Model));
            SetChild(General, true);

            // GetValueOrDefault turns the null id of an unsaved client into 0 each time the list
            // asks for it.
            People = await VendoAsyncClassFactory.Create<ClientPeopleVM>(x =>
                     x.SetInitializationParameters(this, () => Model.Id.GetValueOrDefault()));
            // Model.Id is passed as a value read now, not through a lambda as with the other
            // lists, so the list keeps the id the client had during initialization.
            Articles = await VendoAsyncClassFactory.Create<ArticlesVM>(x =>
                     x.SetInitializationParameters(null, Model.Id, null, null));

            // The document kinds come from the ListSelect predefined filter, mapped to their
            // EdocumentKind values; the array is built once here and not re-read later.
            Documents = await VendoAsyncClassFactory.Create<DocumentsVM>(x =>
                     x.SetInitializationParameters
                     <ClientVM>(this, VendoDictionaries.GetDocumentKinds(PredefinedFilters.Documents.ListSelect).Select(a => a.EdocumentKind).ToArray(), () => Model.Id, default, default));

            Events = await VendoAsyncClassFactory.Create<EventsVM>(x =>
                     x.SetInitializationParameters(this, () => Model.Id, default, true, false));
        }

        public override string ToString() => Model.Code;

        /// <summary>
        /// Lets code elsewhere in the assembly raise change notification on this card through the
        /// protected CallPropertyChanged.
        /// </summary>
        internal void RaiseCallPropertyChanged(string property) => CallPropertyChanged(property);
    }
}
