/*
 * Prints text the way TextNode does and then ends the line, by handing open and close to an inner
 * TextNode built from the same attributes and content.
 */
using System.Xml;

namespace TalteZa.Printing.EscPos.Nodes
{
    public class TextLineNode : XMLNode
    {
        private TextNode _textNode;

        public TextLineNode(XmlAttributeCollection attributes, string content, XMLNode parentNode) : base(attributes, content, parentNode)
        {
            // The inner node gets this node's parent, not this node, as its parent.
            _textNode = new TextNode(attributes, content, parentNode);
        }

        public override IPrintResultBuilder Open(IPrintResultBuilder bufferBuilder)
        {
            return _textNode.Open(bufferBuilder);
        }

        public override IPrintResultBuilder Close(IPrintResultBuilder bufferBuilder)
        {
            // BreakLine(0) runs after TextNode.Close has reset the character size.
            return _textNode.Close(bufferBuilder)
                .BreakLine(0);
        }
    }
}
