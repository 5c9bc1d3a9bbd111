/*
 * Wraps one email address list row. Id, DisplayName and the Address column all read from the model
 * passed to the constructor, and GetModel hands back that model's own entity task.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using Allaren.Modules.CRM.EmailAddresses.Data.Entities;
using Allaren.Modules.CRM.EmailAddresses.Data.Models;
using Allaren.UI.ViewModels;
using FenraNix.UI.Annotations;
using Allaren.Data.Entities.Core;

namespace Allaren.Modules.CRM.EmailAddresses.UI.ViewModels
{
    public class EmailAddressesItemVM : ListItemVM, IEntityContainer<EmailAddress>
    {
        public EmailAddressListItemModel Model { get; }

        #region Properties

        public override int Id => Model.Id;

        [DisplayName("Nazwa")]
        public override string DisplayName
        {
            // Reuses Address, so the row name and its list column show the same text.
            get => Address;
        }

        [UILayout(0, 0)]
        [UIListColumn(ListItemColumn.NameMwi)]
        [DisplayName("Adres e-mail")]
        public string Address => Model.Address;
        #endregion

        public EmailAddressesItemVM(EmailAddressListItemModel model)
        {
            Model = model;
        }

        public Task<EmailAddress> GetModel() => Model.GetModel();
    }
}
