/*
 * One row of the clients list, wrapping a ClientListItemModel that was already read for the list.
 * Each column property reads straight from that model; Address builds one line from up to four
 * address fields. GetModel hands over to the model to load the full Client entity, and ClientLink
 * gives the type and id that the Code column links to.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Data.Entities.Core;
using Allaren.Data.Entities.Utils;
using Vendo.Infrastructure.Contex;
using Allaren.Modules.CRM.Clients.Data.Entities;
using Allaren.Modules.CRM.Clients.Data.Models;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.Modules.CRM.Clients.UI.ViewModels
{
    public class ClientsItemVM : ListItemVM, IEntityContainer<Client>
    {
        public ClientListItemModel Model { get; }
        public override int Id => Model.Id;
        public override string DisplayName => Name;

        [DisplayName("Kod")]
        [UIListColumn(0, AutoSize = false, Size = 100, LinkProperty = nameof(ClientLink))]
        [UILayout(0, 0)]
        [UIStyle(FontProperty = nameof(BoldFont))]
        public string Code => Model.Code;

        /// <summary>
        /// Used as the LinkProperty of the Code column; each read builds a new EntityTypeAndId for
        /// the Client type and this row's id.
        /// </summary>
        public EntityTypeAndId ClientLink => ClientLinkCore;

        [DisplayName("Nip")]
        [UIListColumn(2, AutoSize = false, Size = 100)]
        [UILayout(0, 1, Alignment = UILayoutAlignment.End)]
        [UIStyle(Color = "@secondary-text")]
        public string Nip => Model.Nip;

        [DisplayName("Nazwa")]
        [UIListColumn(1)]
        [UILayout(1, 0, ColumnSpan = 2)]
        [UIStyle(Color = "@secondary-text")]
        public string Name => Model.Name;

        [DisplayName("Adres")]
        [UIListColumn(3, AutoSize = false, Size = 200)]
        [UILayout(2, 0, ColumnSpan = 2)]
        [UIStyle(Color = "@secondary-text")]
        public string Address => DataHelper.JoinWithoutNullOrEmpty(", ",
            Model.AddressCity,
            DataHelper.JoinWithoutNullOrEmpty(" ",
                Model.AddressStreet,
                DataHelper.JoinWithoutNullOrEmpty("/", Model.AddressBuildingNumber, Model.AddressApartmentNumber)));

        public ClientsItemVM(ClientListItemModel model)
        {
            Model = model;
        }
        /// <summary>
        /// Does not load anything itself; the list item model supplies the full Client.
        /// </summary>
        public Task<Client> GetModel() => Model.GetModel();
        public EntityTypeAndId ClientLinkCore => new EntityTypeAndId(typeof(Client), Model.Id);
    }
}
