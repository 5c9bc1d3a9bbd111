/*
 * One row of a data source: its item and position within a DataSourceContext, with optional font
 * and color overrides. The row also keeps its cells and a flag recording whether its row style was
 * loaded.
 */
using System.ComponentModel;
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class UIRow
    {
        internal DataSourceContext Context { get; }
        public object Item { get; }
        public int Index { get; }

        public UIFont Font { get; set; }
        public UIColor Color { get; set; }
        public UIColor BackgroundColor { get; set; }

        internal UICell[] Cells { get; set; }
        internal bool RowStyleLoaded { get; set; }

        internal UIRow(DataSourceContext context, int index, object item)
        {
            Context = context;
            Index = index;
            Item = item;
        }
    }
}
