/*
 * Lists the email addresses attached to one record, identified by a record data type and an id
 * that a delegate supplies. Calling the delegate each time lets the list follow the current id of
 * the owner, for example after the owner is saved. Pressing Enter opens the focused address's card
 * and reloads the list when that card returns a result.
 */
using System;
using Vendo.API;
using Vendo.API.DTO;
using ELMEVEX.UI.Attributes;
using ELMEVEX.Utils;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.CRM.EmailAddresses.Controllers;
using TalteZa.Modules.Documents.Logic;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;
using Allaren.Collections.ObjectModel;
using TalteZa.Models.CRM;

namespace TalteZa.Modules.CRM.EmailAddresses
{
    [UIController(typeof(EmailAddressesController))]
    public class EmailAddressesVM : ListVM
    {
        private Func<int> ConnectedObjectIdProvider { get; set; }

        [UIBrowsable(false)]
        public TypDanychRekordu ConnectedObjectDatatype { get; private set; }
        [UIBrowsable(false)]
        public int ConnectedObjectId => ConnectedObjectIdProvider?.Invoke() ?? 0;

        public EmailAddressesVM(TypDanychRekordu connectedObjectDatatype, Func<int> connectedObjectIdProvider)
            : base(false)
        {
            // The provider is required, because the list query calls it on every load.
            Guard.ArgumentNotNull(connectedObjectIdProvider, nameof(connectedObjectIdProvider));

            ConnectedObjectDatatype = connectedObjectDatatype;
            ConnectedObjectIdProvider = connectedObjectIdProvider;

            // The id is read from the provider inside the query, so each refresh uses the owner's
            // id at that moment.
            Items = new ReportSource<EmailAddressListItemModel, EmailAddressesItemVM>(
                x => UnitOfWork.Instance.EmailAddressRepository.GetList(connectedObjectDatatype, new[] { connectedObjectIdProvider() }),
                x => new EmailAddressesItemVM(x));

            // The list refreshes only when the card returns a non-null result.
            EnterAction = () => CardManager.ShowCard<EmailAddress>(FocusedItemKey, x => x.WhenNotNull(Refresh));
        }
        
        public override string ToString()
        {
            return "Adresy Email";
        }
    }
}
