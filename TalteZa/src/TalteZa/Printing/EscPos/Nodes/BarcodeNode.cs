/*
 * Turns a barcode element into one PrintBarcode call when it opens, and emits nothing when it
 * closes. The system, width, labelFont and labelPosition attributes are each matched as exact
 * strings to library enums, and every one except system has a fallback. Height and left spacing
 * are then read from text, and all of it is passed with the element's content to the builder.
 */
using System.Xml;
using ELMEVEX;

namespace TalteZa.Printing.EscPos.Nodes
{
    public class BarcodeNode : XMLNode
    {
        public BarcodeNode(XmlAttributeCollection attributes, string content, XMLNode parentNode) : base(attributes, content, parentNode) { }

        public override IPrintResultBuilder Open(IPrintResultBuilder bufferBuilder)
        {
            // Stays null unless the system attribute matches one of the nine names exactly. A null
            // system means nothing is printed later; it does not fall back to a default system.
            BARCODE_SYSTEM? barcodeSystemType = null;

            switch(Attributes["system"]?.Value)
            {
                case "UPC_A":
                    barcodeSystemType = BARCODE_SYSTEM.UPC_A;
                    break;
                case "UPC_E":
                    barcodeSystemType = BARCODE_SYSTEM.UPC_E;
                    break;
                case "EAN_13":
                    barcodeSystemType = BARCODE_SYSTEM.EAN_13;
                    break;
                case "EAN_8":
                    barcodeSystemType = BARCODE_SYSTEM.EAN_8;
                    break;
                case "CODE_39":
                    barcodeSystemType = BARCODE_SYSTEM.CODE_39;
                    break;
                case "ITF":
                    barcodeSystemType = BARCODE_SYSTEM.ITF;
                    break;
                case "CODABAR":
                    barcodeSystemType = BARCODE_SYSTEM.CODABAR;
                    break;
                case "CODE_93":
                    barcodeSystemType = BARCODE_SYSTEM.CODE_93;
                    break;
                case "CODE_128":
                    barcodeSystemType = BARCODE_SYSTEM.CODE_128;
                    break;
            }

            BARCODE_WIDTH barcodeWidth;

            // Width falls back to DOT_375 when the attribute is absent or unrecognized. Matching
            // is case-sensitive, so dot_560 also gets DOT_375.
            switch(Attributes["width"]?.Value)
            {
                case "DOT_250":
                    barcodeWidth = BARCODE_WIDTH.DOT_250;
                    break;
                case "DOT_375":
                    barcodeWidth = BARCODE_WIDTH.DOT_375;
                    break;
                case "DOT_560":
                    barcodeWidth = BARCODE_WIDTH.DOT_560;
                    break;
                case "DOT_625":
                    barcodeWidth = BARCODE_WIDTH.DOT_625;
                    break;
                case "DOT_750":
                    barcodeWidth = BARCODE_WIDTH.DOT_750;
                    break;
                default:
                    barcodeWidth = BARCODE_WIDTH.DOT_375;
                    break;
            }

            BARCODE_LABEL_FONT barcodeLabelFont;

            // Label font falls back to FONT_A for a missing or unknown value.
            switch(Attributes["labelFont"]?.Value)
            {
                case "FONT_A":
                    barcodeLabelFont = BARCODE_LABEL_FONT.FONT_A;
                    break;
                case "FONT_B":
                    barcodeLabelFont = BARCODE_LABEL_FONT.FONT_B;
                    break;
                default:
                    barcodeLabelFont = BARCODE_LABEL_FONT.FONT_A;
                    break;
            }

            BARCODE_LABEL_POSITION barcodeLabelPosition;

            // Label position falls back to BOTTOM, the same as writing labelPosition="BOTTOM".
            switch (Attributes["labelPosition"]?.Value)
            {
                case "NOT_PRINT":
                    barcodeLabelPosition = BARCODE_LABEL_POSITION.NOT_PRINT;
                    break;
                case "ABOVE":
                    barcodeLabelPosition = BARCODE_LABEL_POSITION.ABOVE;
                    break;
                case "BOTTOM":
                    barcodeLabelPosition = BARCODE_LABEL_POSITION.BOTTOM;
                    break;
                case "ABOVE_BOTTOM":
                    barcodeLabelPosition = BARCODE_LABEL_POSITION.ABOVE_BOTTOM;
                    break;
                default:
                    barcodeLabelPosition = BARCODE_LABEL_POSITION.BOTTOM;
                    break;
            }

            // Only an absent height attribute gives 162. A present one goes through
            // TryParseDefault with the fallback argument 0, not 162.
            int height = Attributes["height"] != null ? Attributes["height"].Value.TryParseDefault(0) : 162;

            // Left spacing uses 0 both when the attribute is absent and as the fallback argument
            // when it is present.
            int leftSpacing = Attributes["leftSpacing"] != null ? Attributes["leftSpacing"].Value.TryParseDefault(0) : 0;

            // An unrecognized system or empty content skips the call, so the element prints
            // nothing and raises no error.
            if (barcodeSystemType.HasValue && !string.IsNullOrEmpty(Content))
            {
                bufferBuilder.PrintBarcode(Content, barcodeSystemType.Value, barcodeWidth, height, barcodeLabelFont, barcodeLabelPosition, leftSpacing);
            }

            return bufferBuilder;
        }

        public override IPrintResultBuilder Close(IPrintResultBuilder bufferBuilder)
        {
            return bufferBuilder;
        }
    }
}
