/*
 * Wraps one row of the client list and exposes its code, name, tax number and combined address as
 * columns and layout cells. The row also implements IEntityContainer<Client> by passing through
 * the Client entity held by the wrapped list model.
 */
using System.ComponentModel;
using ELMEVEX;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Vendo.Entities;
using TalteZa.Entities;
using TalteZa.Models.CRM;
using TalteZa.UI.Attributes;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.CRM.Clients.ViewModels
{
	public class ClientsItemVM : ListItemVM, IEntityContainer<Client>
    {
		public ClientListItemModel Model { get; }


		#region Model

		Client IEntityContainer<Client>.Model => Model.Model;

		#endregion


		#region ListItemVM

		public override int Id
        {
            get
            {
                return Model.Id;
            }
        }

        public override string DisplayName
        {
            get
            {
                // The display name is the client name, not the code.
                return Name;
            }
        }

        #endregion


        #region Properties

        [DisplayName("Kod")]
        [UIListColumn(0)]
        [UILayout(0, 0)]
        [UIStyle(FontProperty = "BoldFont")]
        public string Code
        {
            get
            {
                return Model.Code;
            }
        }

        [DisplayName("Nip")]
        [UIListColumn(2)]
        [UILayout(0, 1, HorizontalOptions = LayoutOptions.Start)]
        [UIStyle(Color = "@secondary-text")]
        public string Nip
        {
            get
            {
                return Model.Nip;
            }
        }

        [DisplayName("Nazwa")]
        [UIListColumn(1)]
        [UILayout(1, 0, ColumnSpan = 2)]
        [UIStyle(Color = "@secondary-text")]
        public string Name
        {
            get
            {
                return Model.Name;
            }
        }

		[DisplayName("Adres")]
        [UIListColumn(3)]
		[UILayout( 2, 0, ColumnSpan = 2 )]
        [UIStyle( Color = "@secondary-text" )]
        public string Address => DataHelper.JoinWithoutNullOrEmpty( ", ", new[] { Model.AddressCity, DataHelper.JoinWithoutNullOrEmpty( " ", new[] { Model.AddressStreet, DataHelper.JoinWithoutNullOrEmpty( "/", new[] { Model.AddressBuildingNumber, Model.AddressApartmentNumber } ) } ) } );

		#endregion

		#region Constructors

		public ClientsItemVM(ClientListItemModel model)
        {
            Model = model;
        }

        #endregion

    }
}
