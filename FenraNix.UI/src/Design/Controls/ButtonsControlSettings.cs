/*
 * Settings for a buttons panel: the item member names that supply links, icons, captions and
 * colors, plus grid and size numbers and three optional layout values.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class ButtonsControlSettings : UIControlSettings
    {
        public UIButtonsViewType ViewType { get; set; }
        public string LinkMember { get; set; }
        public string IconMember { get; set; }
        public string CaptionMember { get; set; }
        public string ColorMember { get; set; }
        public int GridColumns { get; set; }
        public int ButtonWidth { get; set; }
        public int ButtonHeight { get; set; }
        /// <summary>
        /// A null in these three nullable values means the attribute did not set them, as the
        /// resolver maps them.
        /// </summary>
        public UIAlignment? Alignment { get; set; }
        public bool? IconsOnTop { get; set; }
        public bool? NoMargins { get; set; }

        protected internal override bool IsAtomic() => true;
    }
}
