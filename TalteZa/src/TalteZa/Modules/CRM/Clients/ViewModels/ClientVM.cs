/*
 * Defines the top-level view model of a client card as a tab strip: the General tab plus four
 * related lists for contact people, price list articles, documents and events. Each tab other than
 * General is readable only for a client that already exists (Model.IsCreated()) and only with the
 * matching permissions. Every tab's content is created on first access and cached in a field. The
 * lists receive the client id either through a delegate, which reads it at load time, or as a
 * value, which is fixed when the tab is first opened.
 */
using System.Linq;
using ELMEVEX.UI.Attributes;
using Vendo.API.DTO.Pracownicy.Uprawnienia;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.Articles.ViewModels;
using TalteZa.Modules.CRM.ClientPeople.ViewModels;
using TalteZa.Modules.CRM.Clients.Controllers;
using TalteZa.Modules.CRM.Events.ViewModels;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.UI.Attributes;
using TalteZa.UI.Controllers;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.CRM.Clients.ViewModels
{
    [UIController(typeof(ClientController))]
    public class ClientVM : LogicEntityVM<Client>
    {
        #region Fields

        ClientGeneralVM _general;
        ListVM _people;
        ListVM _artlices;
        ListVM _documents;
        ListVM _events;

        #endregion


        #region Properties

        [UILayout(0)]
        [UIGroup(nameof(GroupTabs), true)]
        [UIIcon(typeof(AppIcons), "ThList")]
        public string GroupGeneral => Resources.Names.General;

        [UILayout(1)]
        [UIGroup(nameof(GroupTabs), true)]
        [UIIcon(typeof(AppIcons), "AddressCard")]
        public string GroupPeople => Resources.Names.People;
        /// <summary>
        /// For an unsaved client this tab stays hidden, because Model.IsCreated() returns false.
        /// The articles, documents and events tabs below check the same condition.
        /// </summary>
        public bool GroupPeopleCanRead => Model.IsCreated() && VendoPermissionManager.HasPermission(UprawnienieTyp.OsobyKontaktoweDataAccess);

        [UILayout(2)]
        [UIGroup(nameof(GroupTabs), true)]
        [UIIcon(typeof(AppIcons), "Articles")]
        public string GroupArticles => Resources.Names.PriceList;
        public bool GroupArticlesCanRead => Model.IsCreated() && VendoPermissionManager.HasPermission(UprawnienieTyp.KlienciDataAccessArticles) && VendoPermissionManager.HasPermission(UprawnienieTyp.ArtykulyDataAccess);

        [UILayout(3)]
        [UIGroup(nameof(GroupTabs), true)]
        [UIIcon(typeof(AppIcons), "File")]
        public string GroupDocuments => Resources.Names.Documents;
        public bool GroupDocumentsCanRead => Model.IsCreated() && VendoPermissionManager.CanAccessDocumentsModule;

		[UILayout( 4 )]
		[UIGroup( nameof( GroupTabs ), true )]
		[UIIcon( typeof( AppIcons ), "Tasks" )]
		public string GroupEvents => Resources.Names.Events;
		public bool GroupEventsCanRead => Model.IsCreated() && VendoPermissionManager.CanAccessEventsModule;

		/// <summary>
		/// Parent group for the five tabs. GroupTabsActiveTab holds the name of the selected tab.
		/// </summary>
		[UIGroup(ActiveGroupProperty = nameof(GroupTabsActiveTab))]
		public string GroupTabs => "Tabs";

		[UIBrowsable(false)]
        public string GroupTabsActiveTab { get; set; }



        [UILayout]
        [UILabel(Show = false)]
        [UIGroup(nameof(GroupGeneral))]
        public ClientGeneralVM General
        {
            get
            {
				// The general view model is created and registered as a child on first read, then
				// reused.
				return this.GetOrCreateChild( ref _general);
            }
        }

        [UILayout]
        [UIGroup(nameof(GroupPeople))]
        public ListVM People
        {
            get
            {
                // If the client has no Id yet, the people list receives 0 as its client id.
                return _people ?? (_people = new Modules.CRM.ClientPeople.ViewModels.ClientPeopleVM( () => Model.Id ?? 0) );
            }
        }

        [UILayout]
        [UIGroup(nameof(GroupArticles))]
        public ListVM Articles
        {
            get
            {
                // The Id here is passed as a value, so the list keeps whatever Id the client had
                // when the tab was first read.
                return _artlices ?? ( _artlices = new Modules.Articles.ViewModels.ArticlesVM( null, clientId: Model.Id ) );
            }
        }

        [UILayout]
        [UIGroup(nameof(GroupDocuments))]
        public ListVM Documents
        {
            get
            {
                // Lists every document kind enabled in settings except Draft.
                return _documents ?? (_documents = new Modules.Documents.ViewModels.DocumentsVM(Data.Settings.SettingsManager.Current.SupportedDocuments.Cast<EDocumentKind>().Except(new []{ EDocumentKind.Draft }).ToArray(), () => Model.Id) );
            }
        }


        [UILayout]
        [UIGroup(nameof(GroupEvents))]
        public ListVM Events
        {
            get
            {
                return _events ?? (_events = new Modules.CRM.Events.ViewModels.EventsVM(() => Model.Id));
            }
        }

        #endregion

        #region Constructors

        public ClientVM(Client model) : base(model)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Titles the card with the client code.
        /// </summary>
        public override string ToString()
        {
            return Model.Code;
        }

        /// <summary>
        /// Lets callers outside the class inheritance chain, such as the client controller, raise
        /// property change notification.
        /// </summary>
        internal void RaiseCallPropertyChanged(string property)
        {
            CallPropertyChanged(property);
        }

        #endregion

    }
}
