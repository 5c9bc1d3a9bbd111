/*
 * Renders the same builder calls as HTML for an on-screen preview of a receipt. Every call appends
 * a line of markup to one StringBuilder, starting with a style block written by the constructor;
 * Build returns the text and clears it. Formatting calls open a div and the matching End or Reset
 * call closes one, so calls must come in balanced pairs for the markup to nest correctly. Calls
 * with no visual meaning, such as status requests and code table resets, write nothing, and
 * barcodes and QR codes appear as fixed placeholder boxes.
 */
using System.Text;
using TalteZa.Printing.XML.Nodes;

namespace TalteZa.Printing.EscPos
{
    public class HtmlBuilder : IPrintResultBuilder
    {
        StringBuilder _builder = new StringBuilder();
        /// <summary>
        /// Font size in pixels that SetCharacterSize starts from; Large adds 8, giving 23px.
        /// </summary>
        int _baseFontSize = 15;

        public HtmlBuilder()
        {
            // The style block draws dashed borders between table cells but not below the last row
            // or right of the last column.
            Write(
                @"<style type='text/css'>
                            td { border-bottom: 1px dashed #333; border-right: 1px dashed #333; }
                            tbody tr:last-child td { border-bottom:none; }
                            tbody tr td:last-child { border-right:none; }
                        </style>");
        }

        public IPrintResultBuilder BreakLine(int lines = 0)
        {
            var count = 0;
            // Writes lines + 1 breaks: 0 gives one and 2 gives three.
            while (count++ < lines + 1)
            {
                Write("</br>");
            }
            return this;
        }

        public IPrintResultBuilder End()
        {
            return this;
        }

        public IPrintResultBuilder ResetCharacterCodeTable()
        {
            return this;
        }

        public IPrintResultBuilder SetCharacterSize(CharacterSize characterSize = CharacterSize.Normal)
        {
            var fontSize = _baseFontSize;
            if (characterSize == CharacterSize.Large)
            {
                fontSize = fontSize + 8;
            }
            Write($"<div style='font-size:{fontSize}px'>");
            return this;
        }

        public IPrintResultBuilder ResetCharacterSize()
        {
            Write("</div>");
            return this;
        }

        public IPrintResultBuilder StartCompressedCharacter()
        {
            Write("<div style='letter-spacing:-1px; font-size: 8px;'>");
            return this;
        }

        public IPrintResultBuilder EndCompressedCharacter()
        {
            Write("</div>");
            return this;
        }

        public IPrintResultBuilder StartBold()
        {
            Write("<div style='font-weight:bold'>");
            return this;
        }

        public IPrintResultBuilder EndBold()
        {
            Write("</div>");
            return this;
        }

        public IPrintResultBuilder StartUnderline(UNDERLINE_MODE underlineMode = UNDERLINE_MODE.TWO_POINTS_OF_COARSE)
        {
            Write("<div style='text-decoration:underline'>");
            return this;
        }

        public IPrintResultBuilder EndUnderline()
        {
            Write("</div>");
            return this;
        }

        public IPrintResultBuilder StartAlign(ALIGNMENT alignment)
        {
            // Two divs are opened, an outer block and an inner one that does the alignment;
            // ResetAlign closes both, so each StartAlign needs exactly one ResetAlign.
            Write($"<div style='display:block;'>");
            switch (alignment)
            {
                case ALIGNMENT.CENTER:
                    Write($"<div style='margin:0 auto; display:table;'>");
                    break;
                case ALIGNMENT.LEFT:
                    Write($"<div>");
                    break;
                case ALIGNMENT.RIGHT:
                    Write($"<div style='margin:0 0 0 auto; display:table;'>");
                    break;
                default:
                    Write($"<div>");
                    break;
            }
            return this;
        }

        public IPrintResultBuilder ResetAlign()
        {
            Write("</div>");
            Write("</div>");
            return this;
        }

        public IPrintResultBuilder StartWhiteMode()
        {
            Write("<div style='background-color:#333; color:#fff;'>");
            return this;
        }

        public IPrintResultBuilder EndWhiteMode()
        {
            Write("</div>");
            return this;
        }

        public IPrintResultBuilder StartReverseMode()
        {
            return this;
        }

        public IPrintResultBuilder EndReverseMode()
        {
            return this;
        }

        public IPrintResultBuilder PrintBarcode(string data, BARCODE_SYSTEM barcodeSystem, BARCODE_WIDTH width = BARCODE_WIDTH.DOT_375, int height = 162, BARCODE_LABEL_FONT labelFont = BARCODE_LABEL_FONT.FONT_A, BARCODE_LABEL_POSITION labelPosition = BARCODE_LABEL_POSITION.BOTTOM, int leftSpacing = 0)
        {
            // A grey box of the requested height stands in for the barcode; the data and the other
            // settings are not drawn.
            Write($"<div style='background-color: #ddd; border:1px solid #333; width:375px;height:{height}px; display:block;'></div>");
            return this;
        }

        public IPrintResultBuilder PrintQRcode(string data, QR_MODE mode = QR_MODE._1, QR_EC_LEVEL errorCorrectionLevel = QR_EC_LEVEL.H, int componentTypes = 8)
        {
            // A fixed 100px box stands in for the QR code whatever its data.
            Write($"<div style='background-color: #a05454; border:1px solid #333; width:100px;height:100px; display:block;'></div>");
            return this;
        }

        public IPrintResultBuilder PrintText(string text)
        {
            Write("<span>" + text + "</span>");

            return this;
        }

        public IPrintResultBuilder PrintTextLine(string text)
        {
            return
                PrintText(text)
                .BreakLine(0);
        }

        public IPrintResultBuilder LineFeed()
        {
            // Produces three breaks, since BreakLine(2) writes lines + 1.
            this.BreakLine(2);
            return this;
        }

        public IPrintResultBuilder TransmitStatus(STATUS_TYPE statusType)
        {
            return this;
        }

        public IPrintResultBuilder StartTable(TableNode table)
        {
            Write("<table style='width:100%;'><tbody>");
            return this;
        }

        public IPrintResultBuilder EndTable(TableNode table)
        {
            Write("</tbody></table>");
            return this;
        }

        public IPrintResultBuilder StartTableRow(TableRowNode row)
        {
            Write("<tr>");
            return this;
        }

        public IPrintResultBuilder EndTableRow(TableRowNode row)
        {
            Write("</tr>");
            return this;
        }

        public IPrintResultBuilder StartTableCol(string text, TableColNode col)
        {
            Write("<td>");
            // This builder writes the text passed in here, while the ESC/POS builder ignores it
            // and reads cell text from the column node in EndTableRow.
            if (!string.IsNullOrEmpty(text))
            {
                Write(text);
            }
            return this;
        }

        public IPrintResultBuilder EndTableCol(TableColNode col)
        {
            Write("</td>");
            return this;
        }

        public string Build()
        {
            // Clearing after reading means the style block from the constructor appears only in
            // the first result.
            var result = _builder.ToString();
            _builder.Clear();
            return result;
        }

        public IPrintResultBuilder PaperCut()
        {
            Write("<div style='height:0px; width: 100%; border: 1px dashed #333; margin-top:3px;'></div>");
            return this;
        }

        private void Write(string html)
        {
            // AppendLine puts each fragment on its own line of the output.
            _builder.AppendLine(html);
        }
    }
}
