/*
 * Lists the people of one client. Instances come from VendoAsyncClassFactory, because the
 * parameterless constructor is marked obsolete as an error and cannot be called directly. The
 * caller first calls SetInitializationParameters once with a context and a client id provider,
 * then InitializeAsync, which builds the item source, the enter action and the filter. Each list
 * load calls the provider again and pairs its id with the current ClientPeopleListFilter to query
 * IClientPersonRepository. Each returned model is wrapped in a ClientPersonListItemVM.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Data.Entities.Core;
using Allaren.Data.Linq;
using Allaren.Framework;
using Allaren.Modules.CRM.ClientPeople.Data.Entities;
using Allaren.Modules.CRM.ClientPeople.Data.Models;
using Allaren.Modules.CRM.ClientPeople.Data.Repositories;
using Allaren.Modules.CRM.ClientPeople.UI.Controllers;
using Allaren.UI.EntityUI;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.Modules.CRM.ClientPeople.UI.ViewModels
{
    [UIController(typeof(ClientPeopleController))]
    public class ClientPeopleVM : ListVM, IInitializeAsync, IInitializeAsyncWithInitialParameters
    {
        #region Properties - Fields

        /// <summary>
        /// Invoked on every list load rather than once, so the client id is read at query time. It
        /// stays null until SetInitializationParameters runs, so a load started before that throws
        /// a NullReferenceException.
        /// </summary>
        private Func<int> _clientIdProvider;

        #endregion

        #region Properties

        public bool ParametersInitializationDone { get; private set; }
        public override bool PersistListSettings => true;
        public object Context { get; private set; }

        #endregion

        /// <summary>
        /// Inits VM properties - sets up ClientId and Context used in viewmodel.
        /// </summary>
        /// <param name="context">Context property, used in ListVM.</param>
        /// <param name="clientIdProvider">Method used to get the Id of a Client.</param>
        public Task SetInitializationParameters(object context, Func<int> clientIdProvider)
        {
            // A second call throws, so the context and the provider can be set only once per
            // instance.
            if (ParametersInitializationDone)
                throw new InvalidOperationException();

            Context = context;
            // Context is assigned before this check, so a null provider throws but leaves Context
            // set while ParametersInitializationDone stays false.
            VendoGuard.ArgumentNotNull(clientIdProvider, nameof(clientIdProvider));
            _clientIdProvider = clientIdProvider;

            ParametersInitializationDone = true;
            
            return Task.CompletedTask;
        }

        #region Constructor

        [Obsolete("Initalize using VendoAsyncClassFactory", true)]
        public ClientPeopleVM() : base(true)
        {

        }

        #endregion

        #region Events

        public async Task InitializeAsync()
        {
            // The loader runs the repository query synchronously and wraps the list in a completed
            // task. If Filter is null, or holds a filter of another type, null is passed as the
            // filter.
            Items = new ReportSource<ClientPersonListItemModel, ClientPersonListItemVM>(
                (x, selectedProperties) =>
                    Task.FromResult<IList<ClientPersonListItemModel>>(VendoUnitOfWork.Instance.GetRepository<IClientPersonRepository>()
                        .GetList(new ClientPeopleListArgs(_clientIdProvider(), x, Filter?.Filter as ClientPeopleListFilter, selectedProperties))),
                x => new ClientPersonListItemVM(x));

            // Waits for the entity window opened for the focused item, then refreshes the list so
            // changes made there can show.
            EnterAction = async () =>
            {
                await VendoEntityUIManager.ShowAsync<ClientPerson>(FocusedItemKey);
                TryRefresh(true);
            };

            // The loader reads Filter only when a load runs, so creating the filter after the item
            // source is set up is enough.
            await ReInitializeFilters();
        }

        public override async Task ReInitializeFilters()
        {
            // Replaces any existing filter with a new one bound to this list; the factory calls
            // the filter's SetInitializationParameters during creation.
            Filter = await VendoAsyncClassFactory.Create<ClientPeopleListFilterVM>(x => x.SetInitializationParameters(this));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the viewmodel name.
        /// </summary>
        public override string ToString()
        {
            return "Ludzie klienta".TX();
        }

        #endregion

        #region Subclasses

        /// <summary>
        /// Holds a single filter option, ActiveOnly, which reads the model's flag directly and
        /// writes it through SetValue.
        /// </summary>
        [UIIcon(IconProperty = nameof(Icon))]
        internal class ClientPeopleListFilterVM : FilterVM<ClientPeopleListFilter>
        {
            #region Properties

            [DisplayName("Tylko aktywni")]
            public bool ActiveOnly
            {
                get => Model.ActiveOnly;
                set => SetValue(() => Model.ActiveOnly, x => Model.ActiveOnly = x, value);
            }

            #endregion

            #region Constructors

            [Obsolete("Initalize using VendoAsyncClassFactory", true)]
            public ClientPeopleListFilterVM()
            {

            }

            #endregion

            /// <summary>
            /// Passes a fixed name string together with the owning list to the base initialization,
            /// so every instance uses the same name.
            /// </summary>
            public Task SetInitializationParameters(ListVM listVM)
            {
                return SetInitializationParameters("ClientsPeopleFilter", listVM);
            }

        }

        #endregion
    }
}
