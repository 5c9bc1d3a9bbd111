/*
 * Map display styles, numbered 0 to 3 from Map to Terrain.
 */
namespace TalteZa.UI.Models
{
    public enum MapType
    {
        Map,
        Satelite,
        Hybrid,
        Terrain
    }
}
