/*
 * Ribbon page with icon, caption and a get-only group list.
 */
using System.Collections.Generic;

namespace FenraNix.UI.Controls.Ribbons
{
    public interface IRibbonPage
    {
        IList<IRibbonPageGroup> Groups { get; }

        object Icon { get; set; }
        string Caption { get; set; }
    }
}
