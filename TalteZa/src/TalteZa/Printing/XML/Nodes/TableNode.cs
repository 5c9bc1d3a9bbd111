/*
 * Table root in the XML print layout. It exposes its direct row children and two separator flags,
 * and wraps drawing in the builder's StartTable and EndTable.
 */
using System.Linq;
using System.Xml;
using TalteZa.Printing.EscPos;
using System.Collections.ObjectModel;

namespace TalteZa.Printing.XML.Nodes
{
    public class TableNode : XMLNode
    {
        /// <summary>
        /// Rebuilt on every read from the direct children that are TableRowNode, which includes
        /// TableHeadNode. Rows nested deeper are not listed.
        /// </summary>
        public ReadOnlyCollection<TableRowNode> Rows => new ReadOnlyCollection<TableRowNode>(Children.Where(x => x is TableRowNode).Cast<TableRowNode>().ToList());
        /// <summary>
        /// Takes the first row's columns as the head columns, whether or not that row is a
        /// TableHeadNode. It is null when the table has no rows.
        /// </summary>
        public ReadOnlyCollection<TableColNode> HeadColumns => Rows?.FirstOrDefault()?.Columns;
        public bool RowSeparator { get; }
        public bool ColumnSeparator { get; }

        public TableNode(XmlAttributeCollection attributes, string content, XMLNode parentNode)
            : base(attributes, content, parentNode)
        {
            var rowSeparator = TryParseDefault<int?>("row-separator");
            var colSeparator = TryParseDefault<int?>("column-separator");

            // Row separators are off unless row-separator="1".
            if (rowSeparator.HasValue && rowSeparator.Value == 1)
                RowSeparator = true;

            // Column separators are on by default: a missing attribute or "1" enables them, while
            // "0" or any other number disables them.
            if (!colSeparator.HasValue || colSeparator.Value == 1)
                ColumnSeparator = true;
        }

        public override IPrintResultBuilder Open(IPrintResultBuilder bufferBuilder)
        {
            return bufferBuilder.StartTable(this);
        }

        public override IPrintResultBuilder Close(IPrintResultBuilder bufferBuilder)
        {
            return bufferBuilder.EndTable(this);
        }
    }
}
