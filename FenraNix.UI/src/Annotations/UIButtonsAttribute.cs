/*
 * Declares the attribute that configures a buttons view over a data member: which item members
 * supply each button's link, icon, caption and color, plus button size and layout settings. The
 * constructor overloads only fill ViewType and the member names, in a fixed positional order;
 * everything else is set through named properties. Alignment, IconsOnTop and NoMargins keep a
 * nullable backing field, so their getters return the enum default or false when nothing was set.
 * The matching Has* flag lets code tell an explicit value from an unset one.
 */
using System.ComponentModel;
using FenraNix.UI.Design;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    /// <exclude />
    public class UIButtonsAttribute : UIDataTypeAttribute
    {
        /// <summary>
        /// Null in any of these three fields means the setting was never assigned; the public
        /// getters hide that by returning the type's default.
        /// </summary>
        private UIAlignment? _alignment;
        private bool? _iconOnTop;
        private bool? _noMargins;

        public UIButtonsViewType ViewType { get; set; }
        public string LinkMember { get; set; }
        public string IconMember { get; set; }
        public string CaptionMember { get; set; }
        public string ColorMember { get; set; }

        /// <summary>
        /// Columns is hidden from code completion by EditorBrowsable Never but can still be set as
        /// a named argument.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Columns { get; set; }

        public int ButtonWidth { get; set; }
        public int ButtonHeight { get; set; }

        public UIAlignment Alignment
        {
            get => _alignment.GetValueOrDefault();
            set => _alignment = value;
        }
        /// <summary>
        /// True once Alignment has been assigned, even when it was assigned the default enum value,
        /// which the getter alone cannot show.
        /// </summary>
        internal bool HasAlignment => _alignment.HasValue;

        public bool IconsOnTop
        {
            get => _iconOnTop.GetValueOrDefault();
            set => _iconOnTop = value;
        }
        internal bool HasIconsOnTop => _iconOnTop.HasValue;

        public bool NoMargins
        {
            get => _noMargins.GetValueOrDefault();
            set => _noMargins = value;
        }
        internal bool HasNoMargins => _noMargins.HasValue;

        /// <exclude />
        public UIButtonsAttribute() { }
        /// <exclude />
        public UIButtonsAttribute(string linkMember)
        {
            LinkMember = linkMember;
        }
        /// <exclude />
        public UIButtonsAttribute(string linkMember, string iconMember)
        {
            LinkMember = linkMember;
            IconMember = iconMember;
        }
        /// <exclude />
        public UIButtonsAttribute(string linkMember, string iconMember, string captionMember)
        {
            LinkMember = linkMember;
            IconMember = iconMember;
            CaptionMember = captionMember;
        }
        /// <exclude />
        public UIButtonsAttribute(UIButtonsViewType viewType)
        {
            ViewType = viewType;
        }
        /// <exclude />
        public UIButtonsAttribute(UIButtonsViewType viewType, string linkMember)
        {
            ViewType = viewType;
            LinkMember = linkMember;
        }
        /// <exclude />
        public UIButtonsAttribute(UIButtonsViewType viewType, string linkMember, string iconMember)
        {
            ViewType = viewType;
            LinkMember = linkMember;
            IconMember = iconMember;
        }
        /// <exclude />
        public UIButtonsAttribute(UIButtonsViewType viewType, string linkMember, string iconMember, string captionMember)
        {
            ViewType = viewType;
            LinkMember = linkMember;
            IconMember = iconMember;
            CaptionMember = captionMember;
        }
    }
}
