/*
 * Main client list with a filter panel. Initialization is ordered: optional context parameters,
 * then the filter, then the item source. Each load queries the repository with the filter's
 * current model, plus a context condition when one was set. The nested filter adds a lookup of
 * client groups, each shown with its full ancestor path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using Vendo.API.DTO.CRM;
using Allaren.Collections.ObjectModel;
using Vendo.Core;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Modules.CRM.Clients.Data.Entities;
using Allaren.Modules.CRM.Clients.Data.Models;
using Allaren.Modules.CRM.Clients.Data.Repositories;
using Allaren.Modules.CRM.Clients.UI.Controllers;
using Allaren.UI.Attributes;
using Allaren.UI.EntityUI;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.CRM.Clients.UI.ViewModels
{
    [UIController(typeof(ClientsController))]
    public sealed class ClientsVM : ListVM, IInitializeAsync, IInitializeAsyncWithInitialParameters
    {
        /// <summary>
        /// Set to true already in the constructor, so callers that wait for parameter setup never
        /// block on this list.
        /// </summary>
        public bool ParametersInitializationDone { get; private set; }
        public override bool PersistListSettings => true;

        [Obsolete("Initalize using VendoAsyncClassFactory", true)]
        public ClientsVM() : base(true)
        {
            #region IInitializeAsyncWithInitialParameters

            ParametersInitializationDone = true;

            #endregion

            #region View Properties

            Title = "Klienci".TX();

            #endregion

            // Unlike the liabilities list, this refreshes after the entity window returns,
            // whatever the result.
            EnterAction = async () =>
            {
                await VendoEntityUIManager.ShowAsync<Client>(FocusedItemKey);
                TryRefresh(true);
            };
        }


        #region IInitializeAsyncWithInitialParameters

        private KlientZapytanieKontekstTryb? _contextType;
        private int? _clientID;

        /// <summary>
        /// Only stores the values; they take effect on the next load, because the item loader reads
        /// these fields each time it runs.
        /// </summary>
        public Task SetInitializationParameters(KlientZapytanieKontekstTryb? contextType = null, int? clientId = null)
        {
            _contextType = contextType;
            _clientID = clientId;

            return Task.CompletedTask;
        }

        #endregion

        #region IInitializeAsync

        /// <summary>
        /// The filter must exist before the items, since the loader reads Filter's model on every
        /// query.
        /// </summary>
        public async Task InitializeAsync()
        {
            await ReInitializeFilters();
            CreateItems();
        }

        #endregion

        public override async Task ReInitializeFilters()
        {
            Filter = await VendoAsyncClassFactory.Create<FilterVM>(x => x.SetInitializationParameters(this));
        }

        private void CreateItems()
        {
            // The context condition is sent only when _contextType has a value. A client id set
            // without a context type is ignored. If Filter is not this FilterVM, a null filter
            // model is passed.
            Items = new ReportSource<ClientListItemModel, ClientListItemVM>
            (
                (p, s) => Task.FromResult(VendoUnitOfWork.Instance.GetRepository<IClientRepository>().GetList(new ClientListArgs(p, (Filter as FilterVM)?.Model,
                        _contextType.HasValue ? new ClientListCondition { ClientId = _clientID, ContextType = _contextType } : null, s))),
                x => new ClientListItemVM(x),
                100
            );
        }

        /// <summary>
        /// Binds the filter fields to a ClientListFilter model through SetValue. The CanRead flags
        /// decide availability: group always, employee and potential only when online.
        /// </summary>
        [UIIcon(IconProperty = "Icon")]
        private class FilterVM : FilterVM<ClientListFilter>
        {
            private IItemLookup _clientGroupsLookup;
            private IList<ClientGroupListItemVM> _clientGroups;

            [UILayout(0)]
            [VendoUILookup("ClientGroupsLookup")]
            [DisplayName("Grupa")]
            public int? Group
            {
                get => Model.Group;
                // SetValue compares the getter's value with the new one before writing through the
                // setter lambda.
                set => SetValue(nameof(Group), () => Model.Group, x => Model.Group = x, value);
            }
            public bool GroupCanRead { get; private set; }

            /// <summary>
            /// The lookup is built once on first access and then reused.
            /// </summary>
            public IItemLookup ClientGroupsLookup => _clientGroupsLookup ?? (_clientGroupsLookup = ClientGroupsLookupCore);

            [UILayout(1)]
            [VendoUIDictionary(VendoDictionaryType.Employee)]
            [DisplayName("Opiekun")]

            public int? EmployeeAttendant
            {
                get => Model.EmployeeAttendant;
                set => SetValue(nameof(EmployeeAttendant), () => Model.EmployeeAttendant, x => Model.EmployeeAttendant = x, value);
            }
            public bool EmployeeAttendantCanRead { get; private set; }

            [UILayout(2)]
            [DisplayName("Potencjalni")]
            public bool Potential
            {
                get => Model.Potential;
                set => SetValue(nameof(Potential), () => Model.Potential, v => Model.Potential = v, value);
            }
            public bool PotentialCanRead { get; private set; }

            /// <summary>
            /// A null model value reads as false; the setter always stores true or false, never
            /// null.
            /// </summary>
            [DisplayName("Posiada zadłużenie")]
            [UILayout(3)]
            public bool HasLiabilities { get => Model.HasLiabilities == true; set => Model.HasLiabilities = value; }

            [DisplayName("Posiada przeterminowane zadłużenie")]
            [UILayout(4)]
            public bool HasExpiredLiabilities { get => Model.HasExpiredLiabilities == true; set => Model.HasExpiredLiabilities = value; }

            [Obsolete("Initalize using VendoAsyncClassFactory", true)]
            public FilterVM()
            {
            }

            /// <summary>
            /// The base setup with the "ClientFilter" key runs before the CanRead flags are set.
            /// </summary>
            public async Task SetInitializationParameters(ListVM listVM)
            {
                await SetInitializationParameters("ClientFilter", listVM);
                Initialize();
            }

            private void Initialize()
            {
                GroupCanRead = true;
                EmployeeAttendantCanRead = VendoAppContext.IsOnline;
                PotentialCanRead = VendoAppContext.IsOnline;
            }

            /// <summary>
            /// The lookup reads ClientGroups lazily through a delegate, so the group list is built
            /// only when the lookup asks for it.
            /// </summary>
            public IItemLookup ClientGroupsLookupCore => VendoUILookup.Create(() => ClientGroups.Cast<DisplayVM>(), false);

            /// <summary>
            /// Built once and cached. Later changes to the group dictionary are not picked up.
            /// </summary>
            public IList<ClientGroupListItemVM> ClientGroups
            {
                get
                {
                    if (_clientGroups == null)
                    {
                        _clientGroups = new List<ClientGroupListItemVM>();

                        // Keyed by Id; ToDictionary throws if two groups share an Id.
                        var dictinary = VendoDictionaries.GetClientGroups().Cast<ClientGroup>().ToDictionary(x => x.Id);

                        foreach (var group in dictinary.Values)
                        {
                            IList<ClientGroup> parents = null;
                            // Root groups keep a null parents list, which the row treats as empty.
                            if (group.ParentId.HasValue)
                            {
                                parents = new List<ClientGroup>();
                                var id = group.ParentId;
                                // Climbs nearest parent first and stops at the first id missing
                                // from the dictionary. For C → B → A, parents becomes [B, A].
                                while (id.HasValue && dictinary.TryGetValue(id.Value, out var parent))
                                {
                                    parents.Add(parent);
                                    id = parent.ParentId;
                                }
                            }

                            // Reversed to root first, so [B, A] becomes [A, B] and the path reads
                            // "A/B/C".
                            _clientGroups.Add(new ClientGroupListItemVM(group, parents?.Reverse().ToArray()));
                        }

                        // Sorted by display name, not by path.
                        _clientGroups = _clientGroups.OrderBy(x => x.Display).ToList();
                    }

                    return _clientGroups;
                }
            }
        }
    }
}
