/*
 * Builds the selectable list of order kinds from the supported types in the current settings,
 * keeping only those that pass the ZMOZlecenieWaga permission check for that type's number.
 */
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Resources;
using Allaren.UI.ViewModels;
using static Allaren.API.DTO.Pracownicy.Uprawnienia.UprawnienieTyp;

namespace TalteZa.Modules.Orders.ViewModels
{
	public class OrderKindsVM : SelectDisplayVM
	{
		public OrderKindsVM() : base(false, false)
		{
			foreach (var eType in SettingsManager.Current.SupportedOrders)
			{
				if (AllarenPermissionManager.HasPermission(ZMOZlecenieWaga, (int)eType))
					Items.Add(new DisplayVM((int)eType, new Order { EType = eType }.ToString()));
			}
		}

		public override string ToString()
		{
			return Names.OrderKinds;
		}
	}
}
