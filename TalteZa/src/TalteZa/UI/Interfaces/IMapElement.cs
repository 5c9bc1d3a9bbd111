/*
 * Base for map elements, each of which exposes a string Uid.
 */
namespace TalteZa.UI.Interfaces {
    public interface IMapElement {
        string Uid { get; }
    }
}
