/*
 * Settings for a full-view map control with a show-user-location flag.
 */
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class MapControlSettings : UIControlSettings
    {
        public bool ShowUserLocation { get; set; }

        protected internal override bool IsFullViewControl() => true;
    }
}
