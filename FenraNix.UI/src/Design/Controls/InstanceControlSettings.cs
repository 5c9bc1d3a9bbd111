/*
 * Settings for an instance control; it adds nothing to the base settings.
 */
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class InstanceControlSettings : UIControlSettings
    {

    }
}
