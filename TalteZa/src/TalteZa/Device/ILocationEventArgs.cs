/*
 * Contract for event arguments that carry a settable LocationModel.
 */
namespace TalteZa.Device
{
    public interface ILocationEventArgs
    {
        LocationModel Location { get; set; }
    }
}
