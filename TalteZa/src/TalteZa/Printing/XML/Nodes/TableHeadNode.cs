/*
 * Header row: it adds nothing to TableRowNode, so it parses and draws exactly like a row.
 */
using System.Xml;
using TalteZa.Printing.EscPos;

namespace TalteZa.Printing.XML.Nodes
{
    public class TableHeadNode : TableRowNode
    {
        public TableHeadNode(XmlAttributeCollection attributes, string content, XMLNode parentNode)
            : base(attributes, content, parentNode)
        {
        }
    }
}
