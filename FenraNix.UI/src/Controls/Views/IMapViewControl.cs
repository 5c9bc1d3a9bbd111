/*
 * Map view with a string Location and a user location switch.
 */
namespace FenraNix.UI.Controls.Views
{
    public interface IMapViewControl : IVisualControl
    {
        bool ShowUserLocation { get; set; }
        string Location { get; set; }
    }
}
