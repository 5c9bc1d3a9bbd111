/*
 * Issues a paper cut when the element opens and returns that call's result. Close adds nothing,
 * and the element's attributes and content are ignored.
 */
using System.Xml;

namespace TalteZa.Printing.EscPos.Nodes
{
    public class PaperCutNode : XMLNode
    {
        public PaperCutNode(XmlAttributeCollection attributes, string content, XMLNode parentNode) : base(attributes, content, parentNode) { }

        public override IPrintResultBuilder Open(IPrintResultBuilder bufferBuilder)
        {
            return bufferBuilder.PaperCut();
        }

        public override IPrintResultBuilder Close(IPrintResultBuilder bufferBuilder)
        {
            return bufferBuilder;
        }
    }
}
