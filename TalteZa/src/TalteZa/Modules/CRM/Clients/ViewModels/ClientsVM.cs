/*
 * Builds the main clients list. Its rows come from the client repository, queried with the current
 * filter and an optional client and context condition. Enter opens the focused client's card and
 * refreshes the list after a non-null result. SetClient changes the client used in the condition
 * and rebuilds the items source. A nested filter holds group, attendant employee and potential
 * flag, and each is bound to a ClientListFilter model.
 */
using System;
using ELMEVEX.UI.Attributes;
using Vendo.API.DTO.CRM;
using Allaren.Collections.ObjectModel;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Modules.CRM.Clients.Controllers;
using TalteZa.Modules.Documents.Logic;
using TalteZa.UI.Attributes;
using TalteZa.UI.ViewModels;

namespace TalteZa.Modules.CRM.Clients.ViewModels
{
    [UIController(typeof(ClientsController))]
    public sealed class ClientsVM : Allaren.UI.ViewModels.ListVM
    {
        #region Fields

        /// <summary>
        /// When this is null, no condition is sent, so the client set by SetClient has no effect on
        /// the query.
        /// </summary>
        private readonly KlientZapytanieKontekstTryb? _contextType;

        #endregion

        // Stores selected client
        private int? _clientID;


		#region Constructors

		/// <summary>
		/// CreateItems runs before Filter is assigned. This is possible because the query lambda
		/// reads Filter each time it runs, not when the source is built.
		/// </summary>
		public ClientsVM( KlientZapytanieKontekstTryb? contextType = null ) : base(true)
        {
            _contextType = contextType;


            CreateItems();

            EnterAction = () => TalteZa.Modules.Documents.Logic.CardManager.ShowCard<TalteZa.Entities.Client>( this.FocusedItemKey, x => x.WhenNotNull(this.Refresh));

            Filter = new FilterVM();

        }

        #endregion

        // Changes the client and refreshes the list
        public void SetClient( int? clientId )
        {
            // Passing the same id, including null twice, returns early and keeps the existing
            // source.
            if ( _clientID == clientId )
            {
                return;
            }
            _clientID = clientId;
            CreateItems();
        }

        void CreateItems()
        {
            // Example: for ClientsVM with the receivers context, after SetClient(5) the query gets
            // ClientId 5 with that context. A plain ClientsVM() sends null whatever client was
            // set.
            Items = new ReportSource<Models.CRM.ClientListItemModel, ClientsItemVM>(
                    x => UnitOfWork.Instance.ClientRepository.GetClientList( x, ( Filter as FilterVM )?.Model, _contextType == null ? null : new Models.CRM.ClientListCondition {ClientId = _clientID, ContextType = _contextType } ),
                    x => new ClientsItemVM( x ) );
        }

        public override string ToString()
        {
            return Resources.Names.Clients;
        }

        #region FilterVM

        class FilterVM : UI.ViewModels.FilterVM<Models.CRM.ClientListFilter>
        {
            /// <summary>
            /// "ClientFilter" is the key passed to the base filter.
            /// </summary>
            public FilterVM() : base("ClientFilter") { }


            /// <summary>
            /// Reset goes through the property setters, so each change passes through SetValue.
            /// </summary>
            protected override void ClearCore()
            {
                Group = null;
                EmployeeAttendant = null;
                Potential = false;
            }


            [UILayout(0)]
            [UIVendoDictionary(DbDictionaryType.ClientGroup, false, SupportsDbDictionarySearchFilter.FromDbType)]
            public int? Group
            {
                get
                {
                    return Model.Group;
                }
                set
                {
                    // SetValue receives the property name, a getter and a setter of the model
                    // field, and the new value.
                    SetValue("Group", () => Model.Group, x => Model.Group = x, value);
                }
            }

            /// <summary>
            /// The group filter is readable only offline, while the attendant and potential filters
            /// are readable only online.
            /// </summary>
            public bool GroupCanRead => !AppContext.IsOnline;

            [UILayout(1)]
            [UIVendoDictionary(DbDictionaryType.Employee, true, SupportsDbDictionarySearchFilter.FromDbType)]
            public int? EmployeeAttendant
            {
                get
                {
                    return Model.EmployeeAttendant;
                }
                set
                {
                    SetValue("EmployeeAttendant", () => Model.EmployeeAttendant, x => Model.EmployeeAttendant = x, value);
                }
            }

            public bool EmployeeAttendantCanRead => AppContext.IsOnline;

            [UILayout(2)]
            public bool Potential
            {
                get
                {
                    return Model.Potential;
                }
                set
                {
                    SetValue("Potential", () => Model.Potential, v => Model.Potential = v, value);
                }
            }

            public bool PotentialCanRead => AppContext.IsOnline;
        }

        #endregion

    }
}
