/*
 * Shows the people of one client as a list. The list's data source asks the client person
 * repository for the current client's people, filtered by an active-only flag, and wraps each row
 * in an item view model. The client id comes from a delegate, so each reload reads it again. Enter
 * opens the focused person's card, and the card's callback result goes through WhenNotNull with
 * Refresh.
 */
using System;
using System.ComponentModel;
using Allaren.Data;
using TalteZa.Data;
using TalteZa.Models.CRM;
using ELMEVEX.UI.Attributes;
using Allaren.UI.ViewModels;
using Allaren.UI;
using TalteZa.UI.ViewModels;
using TalteZa.Entities;
using TalteZa.UI.Lists;
using TalteZa.UI;
using Allaren.Entities;
using TalteZa.Resources;
using TalteZa.Services;
using Allaren.Collections.ObjectModel;
using TalteZa.Modules.Documents.Logic;

namespace TalteZa.Modules.CRM.ClientPeople.ViewModels
{
    using TalteZa.Modules.CRM.ClientPeople.Controllers;
    using TalteZa.UI.Controllers;

    [UIController(typeof(ClientPeopleController))]
    public class ClientPeopleVM : ListVM
    {
        #region constructor

        public ClientPeopleVM(Func<int> clientIdProvider)
            : base(false)
        {
            // The delegate is called only later, inside the data lambda, so it is checked here
            // where a null is easier to trace.
            ELMEVEX.Utils.Guard.ArgumentNotNull(clientIdProvider, "clientIdProvider");

            // The first lambda ignores its argument and calls clientIdProvider on every load.
            // Filter?.Filter as ClientPeopleListFilter gives null when no filter is set or its
            // model is another type, so the repository then gets no filter.
            Items = new ReportSource<ClientPersonListItemModel, ClientPeopleItemVM>(
                x => UnitOfWork.Instance.ClientPersonRepository.GetClientPersonList(clientIdProvider(), Filter?.Filter as ClientPeopleListFilter),
                x => new ClientPeopleItemVM(x)
            );

            // FocusedItemKey is the Id of the focused item, which ClientPeopleItemVM takes from
            // its model.
            EnterAction = () =>
            {
                CardManager.ShowCard<ClientPerson>(FocusedItemKey,
                    (c) =>
                    {
                        c.WhenNotNull(Refresh);
                    });
            };

            // Filter is assigned after Items. A load that runs without a filter still works,
            // because the data lambda passes null.
            Filter = new ClientPeopleListFilterVM();
        }

        #endregion

        public override string ToString() => Names.ClientPeople;

        #region ClientsFilterVM

        internal class ClientPeopleListFilterVM : TalteZa.UI.ViewModels.FilterVM<ClientPeopleListFilter>
        {
            #region ctor

            public ClientPeopleListFilterVM() : base("ClientsPeopleFilter") { }

            #endregion

            #region public properties

            [UILayout(0)]
            public bool ActiveOnly
            {
                get => Model.ActiveOnly;
                // SetValue gets the property name plus a getter and setter on Model, so the flag
                // is stored in the filter model and not in this view model.
                set => SetValue(nameof(ActiveOnly), () => this.Model.ActiveOnly, x => this.Model.ActiveOnly = x, value);
            }

            #endregion

            #region protected methods

            /// <summary>
            /// ActiveOnly is this filter's only option, so clearing it resets the whole filter.
            /// </summary>
            protected override void ClearCore()
            {
                this.ActiveOnly = false;
            }

            #endregion
        }

        #endregion
    }

    public class ClientPeopleItemVM : ListItemVM, IEntityContainer<ClientPerson>
    {
        #region public properties

        public ClientPersonListItemModel Model { get; }
        /// <summary>
        /// The explicit interface member hands out the wrapped ClientPerson entity, while the
        /// public Model stays the list-row model.
        /// </summary>
        ClientPerson IEntityContainer<ClientPerson>.Model => this.Model.Model;

        public override int Id => Model.Id;

        public override string DisplayName => this.Name;

        /// <summary>
        /// Used as the first list column and as DisplayName, with the surname first: Surname X and
        /// Forename Y give "X Y". A null part becomes empty and leaves a stray space.
        /// </summary>
        [DisplayName("Nazwa")]
        [UIListColumn(0)]
        [UILayout(0)]
        public string Name => $"{Model.Surname} {Model.Forename}";

        #endregion

        #region constructor

        public ClientPeopleItemVM(ClientPersonListItemModel model)
        {
            Model = model;
        }

        #endregion
    }
}
