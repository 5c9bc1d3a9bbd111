/*
 * Turns the mode attribute into an alignment on the result builder when the element opens, and
 * calls ResetAlign when it closes. Both methods return the same builder they received.
 */
using System.Xml;

namespace TalteZa.Printing.EscPos.Nodes
{
    public class AlignNode : XMLNode
    {
        public AlignNode(XmlAttributeCollection attributes, string content, XMLNode parentNode) : base(attributes, content, parentNode)
        {

        }

        public override IPrintResultBuilder Open(IPrintResultBuilder bufferBuilder)
        {
            // A missing attribute, or any value other than the exact lowercase center, left or
            // right, starts no alignment. Close still calls ResetAlign in that case.
            switch(Attributes["mode"]?.Value)
            {
                case "center":
                    bufferBuilder.StartAlign(ALIGNMENT.CENTER);
                    break;
                case "left":
                    bufferBuilder.StartAlign(ALIGNMENT.LEFT);
                    break;
                case "right":
                    bufferBuilder.StartAlign(ALIGNMENT.RIGHT);
                    break;
            }

            return bufferBuilder;
        }

        public override IPrintResultBuilder Close(IPrintResultBuilder bufferBuilder)
        {
            bufferBuilder.ResetAlign();

            return bufferBuilder;
        }
    }
}
