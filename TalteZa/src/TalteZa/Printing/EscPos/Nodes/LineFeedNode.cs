/*
 * Emits one line feed when the element opens and returns that call's result. Close adds nothing,
 * and the element's attributes and content are ignored.
 */
using System.Xml;

namespace TalteZa.Printing.EscPos.Nodes
{
    public class LineFeedNode : XMLNode
    {
        public LineFeedNode(XmlAttributeCollection attributes, string content, XMLNode parentNode) : base(attributes, content, parentNode) { }

        public override IPrintResultBuilder Open(IPrintResultBuilder bufferBuilder)
        {
            return bufferBuilder.LineFeed();
        }

        public override IPrintResultBuilder Close(IPrintResultBuilder bufferBuilder)
        {
            return bufferBuilder;
        }
    }
}
