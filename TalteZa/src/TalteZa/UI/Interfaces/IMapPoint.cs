/*
 * A map element whose latitude and longitude are given as doubles.
 */
namespace TalteZa.UI.Interfaces
{
    public interface IMapPoint : IMapElement
    {
        double Latitude { get; }
        double Longitude { get; }
    }
}
