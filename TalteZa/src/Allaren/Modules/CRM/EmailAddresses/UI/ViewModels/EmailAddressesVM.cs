/*
 * List of the e-mail addresses attached to one object, given by its record data type and a
 * function that supplies its id. Items are read from the repository with the id that the function
 * returns each time the loader runs. Enter opens the focused address in its card, and once that
 * card is closed the list is read again.
 */
using System;
using Allaren.Modules.CRM.EmailAddresses.Data.Entities;
using Allaren.Modules.CRM.EmailAddresses.Data.Models;
using Allaren.Modules.CRM.EmailAddresses.UI.Controllers;
using Allaren.UI.Controls;
using Allaren.UI.ViewModels;
using Allaren.Collections.ObjectModel;
using FenraNix.UI.Annotations;
using Allaren.Data;
using Allaren.Modules.CRM.EmailAddresses.Data.Repositories;
using System.Threading.Tasks;
using Allaren.UI.EntityUI;
using Allaren.API.DTO;
using Allaren.Utils;

namespace Allaren.Modules.CRM.EmailAddresses.UI.ViewModels
{
    [UIController(typeof(EmailAddressesController))]
    public class EmailAddressesVM : ListVM
    {
        #region Properties

        /// <summary>
        /// Kept as a function rather than a number so the id is read at each access; the
        /// constructor rejects a null one.
        /// </summary>
        private Func<int> ConnectedObjectIdProvider { get; set; }
        [UIBrowsable(false)]
        public TypDanychRekordu ConnectedObjectDatatype { get; private set; }

        [UIBrowsable(false)]
        public int ConnectedObjectId => ConnectedObjectIdProvider?.Invoke() ?? 0;
        #endregion

        public EmailAddressesVM(TypDanychRekordu connectedObjectDatatype, Func<int> connectedObjectIdProvider) : base(false)
        {
            AllarenGuard.ArgumentNotNull(connectedObjectIdProvider, nameof(connectedObjectIdProvider));

            ConnectedObjectDatatype = connectedObjectDatatype;

            ConnectedObjectIdProvider = connectedObjectIdProvider;

            // The repository call is synchronous and wrapped with Task.FromResult; the id function
            // is invoked inside the loader, so each reload queries with the id current at that
            // time.
            Items = new ReportSource<EmailAddressListItemModel, EmailAddressesItemVM>(
                (x) => Task.FromResult(AllarenUnitOfWork.Instance.GetRepository<IEmailAddressRepository>().GetList(connectedObjectDatatype, new[] { connectedObjectIdProvider() })),
                (x) => new EmailAddressesItemVM(x));

            // Awaiting ShowAsync keeps the refresh until the address card has been closed, so
            // edits made there appear in the list.
            EnterAction = async () =>
            {
                await AllarenEntityUIManager.ShowAsync<EmailAddress>(FocusedItemKey);

                TryRefresh(true);
            };
        }

        public override string ToString()
        {
            return "Adresy Email";
        }
    }
}
