/*
 * Settings for a progress control, which reports itself as atomic.
 */
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class ProgressControlSettings : UIControlSettings
    {
        protected internal override bool IsAtomic() => true;
    }
}
