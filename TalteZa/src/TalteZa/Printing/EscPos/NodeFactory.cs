/*
 * Maps an XML element name to the node class that draws it, handing on the element's attributes,
 * inner XML and parent node. Names are matched exactly, case included, and any unlisted name
 * yields null, which the parser treats as a signal to skip that element together with everything
 * inside it.
 */
using System.Xml;
using TalteZa.Printing.EscPos.Nodes;
using TalteZa.Printing.XML.Nodes;

namespace TalteZa.Printing.EscPos
{
    public class NodeFactory
    {
        /// <summary>
        /// parentNode is stored in the new node so it can look up its ancestors later; the caller
        /// still has to add the node to the parent's children.
        /// </summary>
        public static XMLNode Create(string nodeType, XmlAttributeCollection attributes, string content, XMLNode parentNode)
        {
            switch (nodeType)
            {
                case "align":
                    return new AlignNode(attributes, content, parentNode);
                case "barcode":
                    return new BarcodeNode(attributes, content, parentNode);
                case "bold":
                    return new BoldNode(attributes, content, parentNode);
                case "break-line":
                    return new BreakLineNode(attributes, content, parentNode);
                case "document":
                    return new DocumentNode(attributes, content, parentNode);
                case "line-feed":
                    return new LineFeedNode(attributes, content, parentNode);
                case "qrcode":
                    return new QRcodeNode(attributes, content, parentNode);
                case "small":
                    return new SmallNode(attributes, content, parentNode);
                case "text":
                    return new TextNode(attributes, content, parentNode);
                case "text-line":
                    return new TextLineNode(attributes, content, parentNode);
                case "underline":
                    return new UnderlineNode(attributes, content, parentNode);
                case "white-mode":
                    return new WhiteModeNode(attributes, content, parentNode);
                case "paper-cut":
                    return new PaperCutNode(attributes, content, parentNode);
                case "table":
                    return new TableNode(attributes, content, parentNode);
                case "row":
                    return new TableRowNode(attributes, content, parentNode);
                case "col":
                    return new TableColNode(attributes, content, parentNode);
                // head creates a TableHeadNode, which TableHelper checks for to center header
                // cells.
                case "head":
                    return new TableHeadNode(attributes, content, parentNode);
                default:
                    return null;
            }
        }
    }
}
