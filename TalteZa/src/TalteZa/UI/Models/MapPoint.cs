using TalteZa.UI.Interfaces;

namespace TalteZa.UI.Models
{
    /// <summary>
    /// A pin on the map.
    /// </summary>
    public class MapPoint : MapElement, IMapPoint
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
