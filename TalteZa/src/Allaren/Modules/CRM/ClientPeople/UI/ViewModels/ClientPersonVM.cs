/*
 * Backs the card that edits one client person, with basic data, company data and contact fields in
 * three groups bound to the ClientPerson model. Title and Position are stored on the person's
 * connection to a client. That connection is created on the first write when it is absent. Phone
 * and e-mail are read-only here and link to the dialogs of ClientPersonController. The constructor
 * runs Initialize, which makes Title and Position writable only when the app is online at that
 * moment.
 */
using System;
using System.ComponentModel;
using FenraNix.UI.Annotations;
using Allaren.Data;
using Allaren.Data.Entities.Core.Attributes;
using Allaren.Data.Events;
using Allaren.Modules.CRM.ClientPeople.Data.Entities;
using Allaren.Modules.CRM.ClientPeople.Data.Repositories;
using Allaren.Modules.CRM.ClientPeople.UI.Controllers;
using Allaren.Modules.CRM.Clients.UI.ViewModels;
using Allaren.Modules.CRM.EmailAddresses.UI.ViewModels;
using Allaren.Modules.CRM.PhoneNumbers.UI.ViewModels;
using Allaren.UI;
using Allaren.UI.Attributes;
using Allaren.UI.Converters;
using Allaren.UI.Lookups;
using Allaren.UI.ViewModels;
using TalteZa.UI.ViewModels;

namespace Allaren.Modules.CRM.ClientPeople.UI.ViewModels
{
    [UIWindow(UIWindowType.Card)]
    [UIController(typeof(ClientPersonController))]
    public class ClientPersonVM : LogicEntityVM<ClientPerson>
    {
        #region Properties

        [UILayout(0)]
        [UIGroup]
        public string GroupBasic => "Dane podstawowe".TX();

        [UILayout(1)]
        [UIGroup]
        public string GroupCompany => "Dane firmowe".TX();

        [UILayout(2)]
        [UIGroup]
        public string GroupContact => "Kontakt".TX();

        [UIGroup(nameof(GroupBasic))]
        [UILayout(33, Row = 0)]
        [DisplayName("Imię")]
        public string Forename
        {
            get => Model.Forename;
            set => SetValue(() => Model.Forename, v => { Model.Forename = v; }, value);
        }

        [UIGroup(nameof(GroupBasic))]
        [UILayout(42, Row = 1)]
        [DisplayName("Nazwisko")]
        public string Surname
        {
            get => Model.Surname;
            set => SetValue(() => Model.Surname, v => { Model.Surname = v; }, value);
        }


        [UIGroup(nameof(GroupBasic))]
        [UILayout(51, Row = 2)]
        [DisplayName("Aktywny")]
        public bool IsActive
        {
            // A null IsActive reads as false. Once the field is written, the model holds a
            // non-null value.
            get => Model.IsActive ?? false;
            set => SetValue(() => Model.IsActive, v => { Model.IsActive = v; }, value);
        }

        [UIGroup(nameof(GroupCompany))]
        [UILayout(64, Row = 0)]
        [VendoUIListLookup(VendoListType.Clients)]
        [DisplayName("Domyślny klient")]
        public int? DefaultClient => Model.DefaultClientId;

        [UIGroup(nameof(GroupCompany))]
        [UILayout(70, Row = 1)]
        [DisplayName("Tytuł")]
        public string Title
        {
            get => Model.Connection?.Title;
            // The read side goes through ?., so a missing connection yields null instead of
            // throwing. The write side creates the connection before assigning.
            set => SetValue(() => Model.Connection?.Title, v => { CreateConnectionIfNotExists(() => Model.Connection.Title = v); }, value);
        }

        public bool TitleCanWrite { get; private set; }

        [UIGroup(nameof(GroupCompany))]
        [UILayout(80, Row = 2)]
        [DisplayName("Stanowisko")]
        public string Position
        {
            get => Model.Connection?.Position;
            set => SetValue(() => Model.Connection?.Position, v => { CreateConnectionIfNotExists(() => Model.Connection.Position = v); }, value);
        }

        public bool PositionCanWrite { get; private set; }

        [UILink(Link = nameof(ClientPersonController.ShowPhoneNumbers))]
        [UIGroup(nameof(GroupContact))]
        [UILayout(95, Row = 0)]
        [DisplayName("Telefon")]
        public string PhoneNumber => Model.PhoneNumber;

        [UILink(Link = nameof(ClientPersonController.ShowEmailAddresses))]
        [UIGroup(nameof(GroupContact))]
        [UILayout(101, Row = 1)]
        [DisplayName("Adres e-mail")]
        public string EmailAddress => Model.EmailAddress;

        #endregion

        #region Constructors

        /// <summary>
        /// The Obsolete error blocks direct calls to this constructor in compiled code. When an
        /// instance is created, Initialize runs here, so both write flags are set as soon as the
        /// object exists.
        /// </summary>
        [Obsolete("Initalize using VendoAsyncClassFactory", true)]
        public ClientPersonVM()
        {
            Initialize();
        }

        #endregion

        private void CreateConnectionIfNotExists(Action onCreated)
        {
            // Missing ids fall back to 0. Example: a new person with DefaultClientId 5 and Id null
            // gets a connection with ClientId 5, ClientPersonId 0 and IsActive true.
            if (Model.Connection == null)
                Model.Connection = new ClientPersonConnection { ClientId = Model.DefaultClientId ?? 0, ClientPersonId = Model.Id ?? 0, IsActive = true };

            // This runs whether or not a connection was just made, so each write lands on the
            // existing or the new connection.
            onCreated?.Invoke();
        }

        public void Initialize()
        {
            // The flags are computed once, and their setters are private. A change in connectivity
            // after the card opens therefore does not change them.
            TitleCanWrite = VendoAppContext.IsOnline;
            PositionCanWrite = VendoAppContext.IsOnline;
        }
    }
}
