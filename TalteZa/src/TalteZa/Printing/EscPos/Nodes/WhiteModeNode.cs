/*
 * Calls StartWhiteMode on the result builder when the element opens and EndWhiteMode when it
 * closes. Both return the same builder, so the calls pair around the element's output.
 */
using System.Xml;

namespace TalteZa.Printing.EscPos.Nodes
{
    public class WhiteModeNode : XMLNode
    {
        public WhiteModeNode(XmlAttributeCollection attributes, string content, XMLNode parentNode) : base(attributes, content, parentNode) { }

        public override IPrintResultBuilder Open(IPrintResultBuilder bufferBuilder)
        {
            bufferBuilder.StartWhiteMode();

            return bufferBuilder;
        }

        public override IPrintResultBuilder Close(IPrintResultBuilder bufferBuilder)
        {
            bufferBuilder.EndWhiteMode();

            return bufferBuilder;
        }
    }
}
