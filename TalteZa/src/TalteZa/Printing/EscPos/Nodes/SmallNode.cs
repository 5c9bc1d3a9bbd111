/*
 * Calls StartCompressedCharacter when the element opens and EndCompressedCharacter when it closes.
 * Both return the same builder, so calls can be chained.
 */
using System.Xml;

namespace TalteZa.Printing.EscPos.Nodes
{
    public class SmallNode : XMLNode
    {
        public SmallNode(XmlAttributeCollection attributes, string content, XMLNode parentNode) : base(attributes, content, parentNode) { }

        public override IPrintResultBuilder Open(IPrintResultBuilder bufferBuilder)
        {
            bufferBuilder.StartCompressedCharacter();

            return bufferBuilder;
        }

        public override IPrintResultBuilder Close(IPrintResultBuilder bufferBuilder)
        {
            bufferBuilder.EndCompressedCharacter();

            return bufferBuilder;
        }
    }
}
