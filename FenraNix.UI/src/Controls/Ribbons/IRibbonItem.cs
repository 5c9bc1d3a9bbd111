/*
 * Ribbon item with icon, caption, color, shortcut text, enabled and visible flags, and a read-only
 * Control and ItemType.
 */
using System;

namespace FenraNix.UI.Controls.Ribbons
{
    public interface IRibbonItem
    {
        event EventHandler Click;

        object Icon { get; set; }
        string Caption { get; set; }
        UIColor Color { get; set; }
        object Control { get; }
        string ShortcutKeyDisplayString { get; set; }

        bool Enabled { get; set; }
        bool Visible { get; set; }

        RibbonItemType ItemType { get; }
        /// <summary>
        /// LayoutStyle and Alignment use [Flags] enums, so combined values can be assigned.
        /// </summary>
        RibbonItemLayoutStyle LayoutStyle { get; set; }
        RibbonItemLinkAlignment Alignment { get; set; }
    }
}
