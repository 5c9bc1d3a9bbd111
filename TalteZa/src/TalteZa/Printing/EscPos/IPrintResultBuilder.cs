/*
 * Declares the chainable drawing calls that XML nodes make while a document is drawn, so one node
 * tree can produce either printer bytes or an HTML preview. Every method returns the builder for
 * chaining; the result is read through each implementation's own Build method, which is not part
 * of this interface.
 */
using TalteZa.Printing.XML.Nodes;

namespace TalteZa.Printing.EscPos
{
    /// <summary>
    /// This class represents formatted receipts for EscPos protocol related printers.
    /// Some functionalities may be replaced by upcomming printers i.e. compressed character.
    /// </summary>
    public interface IPrintResultBuilder
    {
        IPrintResultBuilder End();

        IPrintResultBuilder ResetCharacterCodeTable();

        IPrintResultBuilder SetCharacterSize(CharacterSize characterSize = CharacterSize.Normal);

        IPrintResultBuilder ResetCharacterSize();

        IPrintResultBuilder StartCompressedCharacter();

        IPrintResultBuilder EndCompressedCharacter();

        IPrintResultBuilder StartBold();

        IPrintResultBuilder EndBold();

        IPrintResultBuilder StartUnderline(UNDERLINE_MODE underlineMode = UNDERLINE_MODE.TWO_POINTS_OF_COARSE);

        IPrintResultBuilder EndUnderline();

        IPrintResultBuilder StartAlign(ALIGNMENT alignment);

        IPrintResultBuilder ResetAlign();

        IPrintResultBuilder StartWhiteMode();

        IPrintResultBuilder EndWhiteMode();

        IPrintResultBuilder StartReverseMode();

        IPrintResultBuilder EndReverseMode();

        IPrintResultBuilder PrintBarcode(string data, BARCODE_SYSTEM barcodeSystem, BARCODE_WIDTH width = BARCODE_WIDTH.DOT_375, int height = 162, BARCODE_LABEL_FONT labelFont = BARCODE_LABEL_FONT.FONT_A, BARCODE_LABEL_POSITION labelPosition = BARCODE_LABEL_POSITION.BOTTOM, int leftSpacing = 0);

        IPrintResultBuilder PrintQRcode(string data, QR_MODE mode = QR_MODE._1, QR_EC_LEVEL errorCorrectionLevel = QR_EC_LEVEL.H, int componentSize = 8);

        IPrintResultBuilder PrintText(string text);

        IPrintResultBuilder PrintTextLine(string text);

        /// <summary>
        /// lines counts extra lines after the break: the ESC/POS builder sends it in its feed
        /// command, the HTML builder writes lines + 1 breaks.
        /// </summary>
        IPrintResultBuilder BreakLine(int lines = 0);

        IPrintResultBuilder LineFeed();

        IPrintResultBuilder TransmitStatus(STATUS_TYPE statusType);

        /// <summary>
        /// The ESC/POS builder writes nothing for table start and end and prints each row whole in
        /// EndTableRow.
        /// </summary>
        IPrintResultBuilder StartTable(TableNode table);

        IPrintResultBuilder EndTable(TableNode table);

        IPrintResultBuilder StartTableRow(TableRowNode row);

        IPrintResultBuilder EndTableRow(TableRowNode row);

        /// <summary>
        /// text is written by the HTML builder; the ESC/POS builder ignores it and uses the
        /// column's Content instead.
        /// </summary>
        IPrintResultBuilder StartTableCol(string text, TableColNode column);

        IPrintResultBuilder EndTableCol(TableColNode column);

        IPrintResultBuilder PaperCut();
    }
}
