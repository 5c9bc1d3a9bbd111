/*
 * Prints a QR code from the element's content when it opens, and emits nothing when it closes.
 * Mode, error-correction level and component size come from attributes, each with a default.
 */
using System.Xml;

namespace TalteZa.Printing.EscPos.Nodes
{
    public class QRcodeNode : XMLNode
    {
        public QRcodeNode(XmlAttributeCollection attributes, string content, XMLNode parentNode) : base(attributes, content, parentNode) { }

        public override IPrintResultBuilder Open(IPrintResultBuilder bufferBuilder)
        {
            QR_EC_LEVEL qrEcLevel;
            QR_MODE qrMode;

            // Only 2 selects QR_MODE._2. An absent mode, or any other number such as 3, falls back
            // to mode 1.
            var mode = TryParseDefault<int?>("mode") ?? 1;
            if (mode == 1)
            {
                qrMode = QR_MODE._1;
            }
            else if (mode == 2)
            {
                qrMode = QR_MODE._2;
            }
            else
            {
                qrMode = QR_MODE._1;
            }

            var ecl = TryParseDefault<string>("ecl");
            // The level is matched case-sensitively to L, M, Q or H. An absent value or a
            // lowercase one such as m gets H.
            switch (ecl)
            {
                case "L":
                    qrEcLevel = QR_EC_LEVEL.L;
                    break;
                case "M":
                    qrEcLevel = QR_EC_LEVEL.M;
                    break;
                case "Q":
                    qrEcLevel = QR_EC_LEVEL.Q;
                    break;
                case "H":
                    qrEcLevel = QR_EC_LEVEL.H;
                    break;
                default:
                    qrEcLevel = QR_EC_LEVEL.H;
                    break;
            }

            // Component size is 8 when TryParseDefault yields null, and any parsed value is passed
            // on unchecked.
            var componentSize = TryParseDefault<int?>("component-size") ?? 8;

            // Empty or missing content prints nothing, although the attribute parsing above still
            // runs.
            if (!string.IsNullOrEmpty(Content))
            {
                bufferBuilder.PrintQRcode(Content, qrMode, qrEcLevel, componentSize);
            }

            return bufferBuilder;
        }

        public override IPrintResultBuilder Close(IPrintResultBuilder bufferBuilder)
        {
            return bufferBuilder;
        }
    }
}
