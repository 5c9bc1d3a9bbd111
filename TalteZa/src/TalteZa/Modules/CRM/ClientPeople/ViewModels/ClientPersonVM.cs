/*
 * Edit form for a client person in three groups: basic data, company link and contact. Editable
 * fields go through SetValue with the property name, a getter and a setter on the model. Title and
 * Position live on a ClientPersonConnection object that is created on the first write. PhoneNumber
 * and EmailAddress are read-only here and change only through the controller's dialogs, which open
 * from their labels.
 */
using Allaren.Collections.ObjectModel;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Resources;
using TalteZa.UI;
using TalteZa.UI.Lists;
using TalteZa.UI.ViewModels;
using TalteZa.Services;
using Allaren.Logic;
using Allaren.UI;
using Allaren.UI.Helpers;
using Allaren.UI.ViewModels;
using ELMEVEX.UI.Attributes;
using Newtonsoft.Json;
using System;
using TalteZa.Modules.CRM.ClientPeople.Controllers;
using TalteZa.Modules.CRM.PhoneNumbers;
using TalteZa.Modules.CRM.EmailAddresses;

namespace TalteZa.Modules.CRM.ClientPeople.ViewModels
{
    [UIController(typeof(ClientPersonController))]
    public class ClientPersonVM : LogicEntityVM<ClientPerson>
    {
        #region groups

        [UILayout(0)]
        public string GroupBasic => Names.Basic;

        [UILayout(1)]
        public string GroupCompany => Names.Company;

        [UILayout(2)]
        public string GroupContact => Names.Contact;

        #endregion

        #region public properties

        #region basic
        [UIGroup("GroupBasic")]
        [UILayout(Row = 0)]
        public string Forename
        {
            get => Model.Forename;
            set => SetValue(nameof(Forename), () => Model.Forename, (v) => Model.Forename = v, value);
        }

        [UIGroup("GroupBasic")]
        [UILayout(Row = 1)]
        public string Surname
        {
            get => Model.Surname;
            set => SetValue(nameof(Surname), () => Model.Surname, (v) => Model.Surname = v, value);
        }

        [UIGroup("GroupBasic")]
        [UILayout(Row = 2)]
        public bool IsActive
        {
            // A null IsActive on the model reads as false.
            get => Model.IsActive ?? false;
            set => SetValue(nameof(IsActive), () => Model.IsActive, (v) => Model.IsActive = v, value);
        }

        #endregion

        #region company

        /// <summary>
        /// Read-only: it is shown with the clients list editor but has no setter here.
        /// </summary>
        [UIGroup("GroupCompany")]
        [UILayout(Row = 0)]
        [UIListEditor(AllarenListType.Clients)]
        public int? DefaultClient
        {
            get { return Model.DefaultClientId; }
        }

        [UIGroup("GroupCompany")]
        [UILayout(Row = 1)]
        public string Title
        {
            get => this.Model.Connection?.Title;
            // The getter tolerates a missing Connection. The setter creates the connection before
            // assigning, so the first Title entered for a person without a company link also
            // creates that link.
            set => SetValue(nameof(Title), () => this.Model.Connection?.Title, (v) => this.CreateConnectionIfNotExists(() => this.Model.Connection.Title = v), value);
        }

        /// <summary>
        /// Title and Position can be written only while online.
        /// </summary>
        public bool TitleCanWrite => AppContext.IsOnline;

        [UIGroup("GroupCompany")]
        [UILayout(Row = 2)]
        public string Position
        {
            get => this.Model.Connection?.Position;
            set => SetValue(nameof(Position), () => this.Model.Connection?.Position, (v) => this.CreateConnectionIfNotExists(() => this.Model.Connection.Position = v), value);
        }

        public bool PositionCanWrite => AppContext.IsOnline;

        #endregion

        #region contact

        /// <summary>
        /// The label opens the phone-number dialog, and the SMS and call commands are attached to
        /// the field. The value comes straight from the model.
        /// </summary>
        [UIGroup("GroupContact")]
        [UILabel(LinkCommandName = nameof(ClientPersonController.ShowPhoneNumbers))]
        [UIRelatedCommands(nameof(ClientPersonController.SendSms), nameof(ClientPersonController.Call))]
        [UILayout(Row = 0)]
        public string PhoneNumber => Model.PhoneNumber;

        [UIGroup("GroupContact")]
        [UILabel(LinkCommandName = nameof(ClientPersonController.ShowEmailAddresses))]
        [UIRelatedCommands(nameof(ClientPersonController.SendEmail))]
        [UILayout(Row = 1)]
        public string EmailAddress => Model.EmailAddress;

        #endregion

        #endregion

        #region constructor

        public ClientPersonVM(ClientPerson model) : base(model) { }

        #endregion

        #region private methods

        /// <summary>
        /// Creates the link to the person's default client when none exists, using 0 for a missing
        /// client or person id, and marks it active. onCreated then runs with Connection set. For
        /// example, DefaultClientId 12 and Id null give ClientId 12 and ClientPersonId 0.
        /// </summary>
        private void CreateConnectionIfNotExists(Action onCreated)
        {
            if (Model.Connection == null)
            {
                Model.Connection = new ClientPersonConnection()
                {
                    ClientId = this.Model.DefaultClientId ?? 0,
                    ClientPersonId = this.Model.Id ?? 0,
                    IsActive = true,
                };
            }

            onCreated?.Invoke();
        }

        #endregion
    }
}
