/*
 * Wraps the element's output in reverse mode when its reverse attribute parses as true. The mode
 * starts on open and ends on close; otherwise the node emits nothing.
 */
using System.Xml;

namespace TalteZa.Printing.EscPos.Nodes
{
    public class DocumentNode : XMLNode
    {
        public DocumentNode(XmlAttributeCollection attributes, string content, XMLNode parentNode) : base(attributes, content, parentNode) { }

        public override IPrintResultBuilder Open(IPrintResultBuilder bufferBuilder)
        {
            var reverse = TryParseDefault<bool>("reverse");

            if (reverse)
            {
                bufferBuilder.StartReverseMode();
            }

            return bufferBuilder;
        }

        public override IPrintResultBuilder Close(IPrintResultBuilder bufferBuilder)
        {
            // The attribute is read again here instead of being stored. Open and Close therefore
            // decide from the same value, and the start and end calls stay paired.
            var reverse = TryParseDefault<bool>("reverse");

            if (reverse)
            {
                bufferBuilder.EndReverseMode();
            }

            return bufferBuilder;
        }
    }
}
