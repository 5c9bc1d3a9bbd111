/*
 * Wraps a Xamarin.Forms map for IMapViewControl, mapping ShowUserLocation onto IsShowingUser.
 * Setting Location to a new address clears the pins and geocodes that address asynchronously. One
 * pin is placed at the first match and the map is centered on a 1 km region around it.
 */
using System.Linq;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Views;
using Xamarin.Forms.Maps;

namespace FenraNix.UI.XamForms.Controls.Views
{
	public class MapViewControl : Map, IMapViewControl
	{
		/// <summary>
		/// An optional static hook that runs at the start of every constructor, before the visual
		/// controller is created.
		/// </summary>
		internal static System.Action Initializer;

		public bool ShowUserLocation
		{
			get { return IsShowingUser; }
			set { IsShowingUser = value; }
		}
		public string Location
		{
			get => _location;
			set
			{
				// Assigning the same address has no effect, and null clears the pins without any
				// lookup.
				if (_location != value)
				{
					_location = value;

					Pins.Clear();

					if (value != null) Navigate(value);
				}
			}
		}
		public object Tag { get; set; }


		/// <summary>
		/// Each map starts at a fixed center with a 1 km radius until a Location is assigned.
		/// </summary>
		public MapViewControl() : base(MapSpan.FromCenterAndRadius(new Position(50.0647, 19.945), Distance.FromKilometers(1)))
		{
			Initializer?.Invoke();

			m_controlInfo = new XamFormsControlInfo(this);

            HeightRequest = 300;
		}


		#region IUIMapView

		private readonly IControlVisualController m_controlInfo;
		public IControlVisualController VisualController => m_controlInfo;

		#endregion


		private string _location;
		private async void Navigate(string address)
		{
			System.Collections.Generic.IEnumerable<Position> result;
			try
			{
				result = await new Geocoder().GetPositionsForAddressAsync(address);
			}
			catch (System.Exception)
			{
				// If geocoding fails, the map is left unchanged.
				return;
			}
			// Discards stale lookups. If Location is set to A and then to B, a late answer for A
			// is ignored.
			if (address != _location) return;
			var locations = result.ToList();
			if (locations.Count == 0) return;

			// Only the first geocoded position is used.
			var location = locations[0];
			Pins.Add(new Pin
			{
				Address = address,
				Position = location,
				Type = PinType.Place,
				Label = "Place"
			});

			MoveToRegion(MapSpan.FromCenterAndRadius(location, Distance.FromKilometers(1)));
		}
	}
}
