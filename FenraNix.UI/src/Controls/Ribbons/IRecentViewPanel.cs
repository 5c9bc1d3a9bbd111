/*
 * Recent view panel with a caption, an untyped Glyph and a get-only item list.
 */
using System.Collections.Generic;

namespace FenraNix.UI.Controls.Ribbons
{
    public interface IRecentViewPanel
    {
        string Caption { get; set; }
        object Glyph { get; set; }

        IList<IRecentViewItemBase> Items { get; }
    }
}
