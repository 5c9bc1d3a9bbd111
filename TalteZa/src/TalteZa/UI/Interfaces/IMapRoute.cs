/*
 * A map element with a settable name and a settable array of points.
 */
namespace TalteZa.UI.Interfaces {
    public interface IMapRoute : IMapElement {
        string Name { get; set; }
        IMapPoint[] Points { get; set; }
    }
}
