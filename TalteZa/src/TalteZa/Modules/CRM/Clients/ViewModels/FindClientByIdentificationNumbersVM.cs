/*
 * Dialog for adding a client found by NIP or REGON through an external identity lookup service.
 * Confirm requires at least one of the two numbers, runs the lookup while a loading indicator
 * shows, fills the missing client fields from the result and opens a new client card with it. This
 * dialog closes when that card returns.
 */
using System;
using System.Linq;
using ELMEVEX;
using ELMEVEX.Data;
using ELMEVEX.UI.Attributes;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.CRM.Clients.ViewModels;
using TalteZa.UI.ViewModels;
using Allaren.UI;


namespace TalteZa.Modules.CRM.Clients.ViewModels
{
	[UIController]
	[UINavigationMenu( nameof( Confirm ) )]
	[UIView( ActiveMemberProperty = nameof( ActiveMember ) )]
	public class FindClientByIdentificationNumbersVM : TalteZaVM
	{
		[UIBrowsable( false )]
		public string ActiveMember { get; set; } = nameof( Nip );

		private string _nip;
		[UILayout( 0 )]
		public string Nip
		{
			get { return _nip; }
			set { SetValue( nameof( Nip ), ref _nip, value ); }
		}

		private string _regon;
		[UILayout(1)]
		public string Regon
		{
			get { return _regon; }
			set { SetValue( nameof( Regon ), ref _regon, value ); }
		}

		[UIIcon( typeof( AppIcons ), "Ok" )]
		[UIAction]
		public void Confirm()
		{
			// Confirm repeats the rule that Validate enforces, so calling it with both fields
			// empty fails even if validation was skipped.
			if ( string.IsNullOrEmpty( Nip ) && string.IsNullOrEmpty( Regon ) )
			{
				throw new Exception( "Brak danych do wyszukania" );
			}

			Client client = null;
			// The lookup runs as the first action. The second action runs afterwards and sees the
			// client that the first one assigned.
			VendoUIManager.ShowActionLoading( this, () => client = UnitOfWork.Instance.ClientRepository.FindByIdentityService( Nip, Regon ), () =>
			{
				if ( client == null )
				{
					throw new Exception( "Nie znaleziono klienta o podanych danych" );
				}
				if ( client.ETyp == Allaren.API.DTO.CRM.KlientTyp.Osoba )
				{
					// For a person, the name is split on single spaces: the first word becomes the
					// forename and the second the surname. For example, "Alpha Beta" gives
					// Forename "Alpha" and Surname "Beta". Any further words are ignored, and a
					// one-word name leaves Surname null.
					var names = client.Name.Split( ' ' );
					client.Forename = names.ElementAtOrDefault( 0 );
					client.Surname = names.ElementAtOrDefault( 1 );
				}
				// The code defaults to the upper-cased name.
				client.Code = client.Name.ToUpper();
                VendoUIManager.ShowDialog<ClientVM>( new ClientVM( client ), callback: __ => VendoUIManager.Close( this, true ) );

			} );
			
		}

		public override string ToString()
		{
			return "Dodaj";
		}


		public override void Validate(IModelStateBuilder stateBuilder)
		{
			// The error is attached to both fields so that each shows it.
			if( string.IsNullOrEmpty( Nip ) && string.IsNullOrEmpty(Regon))
			{
				stateBuilder.AddError(  new[]{ nameof( Nip ), nameof( Regon ) }, "Przynajmniej jedno pole musi być uzupełnione." );
			}
			base.Validate( stateBuilder );
		}
	
	}
}
