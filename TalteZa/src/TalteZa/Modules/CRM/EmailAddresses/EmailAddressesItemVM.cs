/*
 * List row wrapping an e-mail address list model. Its id and display name come from that model,
 * and the address is its only list column. The full entity is exposed through IEntityContainer, so
 * list actions such as sending mail can reach it.
 */
using Vendo.Entities;
using TalteZa.Entities;
using TalteZa.Models.CRM;
using Allaren.UI.ViewModels;
using System.ComponentModel;
using ELMEVEX.UI.Attributes;

namespace TalteZa.Modules.CRM.EmailAddresses
{
    public class EmailAddressesItemVM : ListItemVM, IEntityContainer<EmailAddress>
    {
        public EmailAddressListItemModel Model { get; }
        EmailAddress IEntityContainer<EmailAddress>.Model => Model.Model;
        public override int Id => Model.Id;
        public override string DisplayName => Address;

        [DisplayName("Adres e-mail"), UIListColumn, UILayout(0, 0)]
        public string Address => Model.Address;

        public EmailAddressesItemVM(EmailAddressListItemModel model)
        {
            Model = model;
        }
    }
}
