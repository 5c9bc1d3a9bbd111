/*
 * Settings for an atomic image control: an optional width and height plus a link, which counts as
 * present only when it is non-null and not empty.
 */
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class ImageControlSettings : UIControlSettings
    {
        public UIElementLink Link { get; set; } = new UIElementLink();
        public bool HasLink => Link?.IsEmpty == false;
        public int? Width { get; set; }
        public int? Height { get; set; }

        protected internal override bool IsAtomic() => true;
    }
}
