/*
 * Turns one client model into a list row with code, name, tax number, a composed address and a
 * hidden city column. The code column carries a link to the Client entity with the same id.
 * GetModel delegates to the model to load the full Client. The row reads every value from the
 * model, so it stays in step with whatever the model holds.
 */
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Vendo.Core;
using Allaren.Data.Entities.Core;
using Allaren.Modules.CRM.Clients.Data.Entities;
using Allaren.Modules.CRM.Clients.Data.Models;
using Allaren.Utils;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.CRM.Clients.UI.ViewModels
{
    [UIStyle(Color = "@secondary-text")]

    public class ClientListItemVM : ListItemVM<ClientListItemModel>, IEntityContainer<Client>
    {
        public override int Id => Model.Id;

        [System.ComponentModel.DisplayName("Nazwa")]
        public override string DisplayName => Name;

        /// <summary>
        /// LinkProperty points at ClientLink, which makes the code cell a link to this client.
        /// </summary>
        [UIListColumn(0, AutoSize = false, Size = 100, LinkProperty = "ClientLink")]
        [UILayout(0, 0)]
        [UIStyle(FontProperty = "BoldFont")]
        [System.ComponentModel.DisplayName("Kod")]
        public override string Code => Model.Code;

        public EntityTypeAndId ClientLink => ClientLinkCore;

        [UIListColumn(2, AutoSize = false, Size = 100)]
        [UILayout(0, 1, Alignment = UILayoutAlignment.Right)]
        [UIStyle(Color = "@secondary-text")]
        [System.ComponentModel.DisplayName("Nip")]
        public string Nip => Model.Nip;

        /// <summary>
        /// Name also serves as DisplayName above.
        /// </summary>
        [UIListColumn(1)]
        [UILayout(1, 0, ColumnSpan = 2)]
        [UIStyle(Color = "@secondary-text")]
        [System.ComponentModel.DisplayName("Nazwa")]
        public string Name => Model.Name;

        /// <summary>
        /// The address is nested in three levels. Building and apartment numbers are joined with
        /// "/", then the street with " ", then the city with ", ". For example, Kraków, Długa, 5
        /// and 3 give "Kraków, Długa 5/3".
        /// </summary>
        [UIListColumn(3, AutoSize = false, Size = 200)]
        [UILayout(2, 0, ColumnSpan = 2)]
        [UIStyle(Color = "@secondary-text")]
        [System.ComponentModel.DisplayName("Adres")]
        public string Address => DataHelper.JoinWithoutNullOrEmpty(", ", Model.AddressCity, DataHelper.JoinWithoutNullOrEmpty(" ", Model.AddressStreet, DataHelper.JoinWithoutNullOrEmpty("/", Model.AddressBuildingNumber, Model.AddressApartmentNumber)));

        /// <summary>
        /// Hidden by default, so the city is available as its own column without showing twice next
        /// to the address.
        /// </summary>
        [UIListColumn(4, AutoSize = false, Size = 100, Hidden = true)]
        [UIStyle(Color = "@secondary-text")]
        [System.ComponentModel.DisplayName("Miasto")]
        public string City => Model.AddressCity;

        public ClientListItemVM(ClientListItemModel model)
        {
            this.Model = model;
        }

        public Task<Client> GetModel()
        {
            return this.Model.GetModel();
        }

        /// <summary>
        /// Builds a typed entity reference from Model.Id. ClientLink simply returns this.
        /// </summary>
        public EntityTypeAndId ClientLinkCore => EntityTypeAndId.Create<Client>(Model.Id);
    }
}
