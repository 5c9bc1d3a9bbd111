/*
 * Builds the flat pin record the map script gets from an IMapPoint. Uid and position are always
 * copied. The look and the info-window settings are copied only when the point is a MapElement;
 * otherwise they keep their defaults (Scale 1, ZIndex null, flags false).
 */
using TalteZa.UI.Interfaces;

namespace TalteZa.UI.Models
{
    /// <summary>
    /// A pin as the map's script takes it (sent as JSON by <see cref="TalteZa.UI.ViewModels.MapVM{TMapElement}"/>).
    /// </summary>
    public class KmlCoordinate
    {
        public string Uid { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Color { get; set; }
        /// <summary>
        /// Starts at 1, the same as MapElement's default, so a plain IMapPoint is drawn at normal
        /// size.
        /// </summary>
        public double Scale { get; set; } = 1;
        public int? ZIndex { get; set; }
        public bool EnableInfoWindow { get; set; }
        public bool TryGeocodeAddressAndAppendToInfoWindow { get; set; }

        public KmlCoordinate()
        {
        }

        public KmlCoordinate(IMapPoint point)
        {
            Uid = point.Uid;
            Latitude = point.Latitude;
            Longitude = point.Longitude;
            if (point is MapElement element)
            {
                Title = element.Title;
                Description = element.Description;
                // Gives #RRGGBB and drops alpha; for example Color.Red (255,0,0) gives "#FF0000".
                Color = $"#{element.Color.R:X2}{element.Color.G:X2}{element.Color.B:X2}";
                Scale = element.Scale;
                ZIndex = element.ZIndex;
                EnableInfoWindow = element.EnableInfoWindow;
                TryGeocodeAddressAndAppendToInfoWindow = element.TryGeocodeAddressAndAppendToInfoWindow;
            }
        }
    }
}
