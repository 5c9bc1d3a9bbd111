/*
 * Table row in the XML print layout. It lists its direct cell children and finds its own position
 * within the enclosing table's rows.
 */
using System;
using System.Linq;
using System.Xml;
using TalteZa.Printing.EscPos;
using System.Collections.ObjectModel;

namespace TalteZa.Printing.XML.Nodes
{
    public class TableRowNode : XMLNode
    {
        public TableNode Table => GetParentRecursive<TableNode>();

        /// <summary>
        /// A new list built on each read from the direct TableColNode children, in document order.
        /// </summary>
        public ReadOnlyCollection<TableColNode> Columns => new ReadOnlyCollection<TableColNode>(Children.Where(x => x is TableColNode).Cast<TableColNode>().ToList());
        /// <summary>
        /// Needs an enclosing table, or it throws. It returns -1 when the row is not a direct child
        /// of that table.
        /// </summary>
        public int Index => Table.Rows.IndexOf(this);

        public TableRowNode(XmlAttributeCollection attributes, string content, XMLNode parentNode)
            : base(attributes, content, parentNode)
        {
        }

        public override IPrintResultBuilder Open(IPrintResultBuilder bufferBuilder)
        {
            return bufferBuilder.StartTableRow(this);
        }

        public override IPrintResultBuilder Close(IPrintResultBuilder bufferBuilder)
        {
            return bufferBuilder.EndTableRow(this);
        }
    }
}
