/*
 * Settings for an atomic crumb bar control, naming the item members used for display text and for
 * links.
 */
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class CrumbBarControlSettings : UIControlSettings
    {
        public string DisplayMember { get; set; }
        public string LinkMember { get; set; }

        protected internal override bool IsAtomic() => true;
    }
}
