/*
 * Calls StartBold on the result builder when the element opens and EndBold when it closes. Both
 * return the same builder, so calls can be chained.
 */
using System.Xml;

namespace TalteZa.Printing.EscPos.Nodes
{
    public class BoldNode : XMLNode
    {
        public BoldNode(XmlAttributeCollection attributes, string content, XMLNode parentNode) : base(attributes, content, parentNode) { }

        public override IPrintResultBuilder Open(IPrintResultBuilder bufferBuilder)
        {
            bufferBuilder.StartBold();

            return bufferBuilder;
        }

        public override IPrintResultBuilder Close(IPrintResultBuilder bufferBuilder)
        {
            bufferBuilder.EndBold();

            return bufferBuilder;
        }
    }
}
