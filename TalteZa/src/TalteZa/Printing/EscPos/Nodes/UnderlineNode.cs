/*
 * Starts underlining when the element opens, choosing the mode from its mode attribute, and calls
 * EndUnderline when it closes.
 */
using System.Xml;

namespace TalteZa.Printing.EscPos.Nodes
{
    public class UnderlineNode : XMLNode
    {
        public UnderlineNode(XmlAttributeCollection attributes, string content, XMLNode parentNode) : base(attributes, content, parentNode) { }

        public override IPrintResultBuilder Open(IPrintResultBuilder bufferBuilder)
        {
            var underlineMode = TryParseDefault<string>("mode");

            // one-point is the only value that selects ONE_POINT_OF_COARSE. two-points, a missing
            // attribute or any other value all give TWO_POINTS_OF_COARSE.
            switch (underlineMode)
            {
                case "one-point":
                    bufferBuilder.StartUnderline(UNDERLINE_MODE.ONE_POINT_OF_COARSE);
                    break;
                case "two-points":
                    bufferBuilder.StartUnderline(UNDERLINE_MODE.TWO_POINTS_OF_COARSE);
                    break;
                default:
                    bufferBuilder.StartUnderline(UNDERLINE_MODE.TWO_POINTS_OF_COARSE);
                    break;
            }

            return bufferBuilder;
        }

        public override IPrintResultBuilder Close(IPrintResultBuilder bufferBuilder)
        {
            bufferBuilder.EndUnderline();

            return bufferBuilder;
        }
    }
}
