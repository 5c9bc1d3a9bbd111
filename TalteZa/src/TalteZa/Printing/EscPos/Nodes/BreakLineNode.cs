/*
 * Emits line breaks when the element opens, taking the count from the lines attribute, and adds
 * nothing when it closes.
 */
using System.Xml;

namespace TalteZa.Printing.EscPos.Nodes
{
    public class BreakLineNode : XMLNode
    {
        public BreakLineNode(XmlAttributeCollection attributes, string content, XMLNode parentNode) : base(attributes, content, parentNode) { }

        public override IPrintResultBuilder Open(IPrintResultBuilder bufferBuilder)
        {
            // The parsed count goes to BreakLine unchecked, and the builder that call returns is
            // handed back.
            var lines = TryParseDefault<int>("lines");

            return bufferBuilder.BreakLine(lines);
        }

        public override IPrintResultBuilder Close(IPrintResultBuilder bufferBuilder)
        {
            return bufferBuilder;
        }
    }
}
