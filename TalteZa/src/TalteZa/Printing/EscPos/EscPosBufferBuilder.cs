/*
 * Turns a sequence of formatting and content calls into a raw ESC/POS byte stream for a receipt
 * printer. Each call appends command bytes from Command, or ASCII text, straight into one
 * in-memory buffer and returns the builder so calls can be chained; Build then copies the whole
 * buffer out. Tables are the one stateful case: nothing is written until EndTableRow, which lays
 * out each cell with TableHelper into fixed-width text lines, and only when a line length in
 * characters was given. Start and End calls are not checked for balance; each one just emits its
 * own command.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using TalteZa.Printing.XML.Nodes;

namespace TalteZa.Printing.EscPos
{
    public class EscPosBufferBuilder : IPrintResultBuilder
    {
        /// <summary>
        /// Receives every byte this builder writes; Build copies its full contents and nothing
        /// removes bytes from it.
        /// </summary>
        private MemoryStream _buffer;
        private StreamWriter _streamWriter;
        /// <summary>
        /// When true, the constructor writes the init command first and every Build call appends a
        /// line feed before returning.
        /// </summary>
        private bool _defaultSettings;

        /// <summary>
        /// Width of a printed line in characters; when null, EndTableRow writes nothing, so table
        /// content is dropped from the output.
        /// </summary>
        public int? LineLengthInChars { get; }

        /// <summary>The printers' protocol that this builder writes.</summary>
        public virtual TalteZa.Entities.PrinterCommunicationProtocol? PrinterProtocol => TalteZa.Entities.PrinterCommunicationProtocol.EscPos;

        public EscPosBufferBuilder(bool defaultSettings = true, int? lineLengthInChars = null)
        {
            _buffer = new MemoryStream();
            _streamWriter = new StreamWriter(_buffer);
            _defaultSettings = defaultSettings;
            LineLengthInChars = lineLengthInChars;
            // The init command goes first so that every later command in the buffer comes after
            // it.
            if (_defaultSettings)
            {
                Write(Command.ESC_init);
            }
        }

        public IPrintResultBuilder End()
        {
            return this;
        }

        public IPrintResultBuilder ResetCharacterCodeTable()
        {
            Write(Command.ESC_t(0x00));
            return this;
        }

        public IPrintResultBuilder SetCharacterSize(CharacterSize characterSize = CharacterSize.Normal)
        {
            var widthMultiplier = 0x00;
            // Only the height can change: Large sets a height multiplier of 1, every other size
            // leaves 0, and the width multiplier stays 0.
            var heightMultiplier = characterSize == CharacterSize.Large ? 0x01 : 0x00;
            //the GS! command takes the size as a single byte: the width multiplier goes in bits 7-4
            //and the height multiplier in bits 3-0
            var characterSizeCompacted = (widthMultiplier << 4) + heightMultiplier;
            // For Large this gives (0 << 4) + 1 = 1; for Normal it gives 0, the same byte
            // ResetCharacterSize sends.
            Write(Command.GS_exclamation((byte)characterSizeCompacted));
            return this;
        }

        public IPrintResultBuilder ResetCharacterSize()
        {
            Write(Command.GS_exclamation(0x00));
            return this;
        }

        public IPrintResultBuilder StartCompressedCharacter()
        {
            Write(Command.ESC_M(1));
            return this;
        }

        public IPrintResultBuilder EndCompressedCharacter()
        {
            Write(Command.ESC_M(0));
            return this;
        }

        public IPrintResultBuilder StartBold()
        {
            Write(Command.ESC_E(1));
            return this;
        }

        public IPrintResultBuilder EndBold()
        {
            Write(Command.ESC_E(0));
            return this;
        }

        public IPrintResultBuilder StartUnderline(UNDERLINE_MODE underlineMode = UNDERLINE_MODE.TWO_POINTS_OF_COARSE)
        {
            Write(Command.ESC_minus((byte)underlineMode));
            return this;
        }

        public IPrintResultBuilder EndUnderline()
        {
            Write(Command.ESC_minus(48));
            return this;
        }

        public IPrintResultBuilder StartAlign(ALIGNMENT alignment)
        {
            Write(Command.ESC_a((byte)alignment));
            return this;
        }

        public IPrintResultBuilder ResetAlign()
        {
            // The reset is simply left alignment, so it writes the same command as
            // StartAlign(ALIGNMENT.LEFT).
            StartAlign(ALIGNMENT.LEFT);
            return this;
        }

        public IPrintResultBuilder StartWhiteMode()
        {
            Write(Command.GS_B(1));
            return this;
        }

        public IPrintResultBuilder EndWhiteMode()
        {
            Write(Command.GS_B(0));
            return this;
        }

        public IPrintResultBuilder StartReverseMode()
        {
            Write(Command.ESC_rev(1));
            return this;
        }

        public IPrintResultBuilder EndReverseMode()
        {
            Write(Command.ESC_rev(0));
            return this;
        }

        public virtual IPrintResultBuilder PrintBarcode(string data, BARCODE_SYSTEM barcodeSystem, BARCODE_WIDTH width = BARCODE_WIDTH.DOT_375, int height = 162, BARCODE_LABEL_FONT labelFont = BARCODE_LABEL_FONT.FONT_A, BARCODE_LABEL_POSITION labelPosition = BARCODE_LABEL_POSITION.BOTTOM, int leftSpacing = 0)
        {
            // Width, height, left spacing, label font and label position are sent before the
            // barcode command itself. Each value is cast to one byte, so height and leftSpacing
            // must lie in 0 to 255 to be sent as given.
            Write(Command.GS_w((byte)width));
            Write(Command.GS_h((byte)height));
            Write(Command.GS_x((byte)leftSpacing));
            Write(Command.GS_f((byte)labelFont));
            Write(Command.GS_H((byte)labelPosition));
            // The data length goes out as a single byte ahead of the ASCII data, so data must be
            // at most 255 characters for this count to match what follows.
            Write(Command.GS_K((byte)barcodeSystem, (byte)data.Length));
            WriteAscii(data);
            return this;
        }

        public IPrintResultBuilder PrintQRcode(string data, QR_MODE mode = QR_MODE._1, QR_EC_LEVEL errorCorrectionLevel = QR_EC_LEVEL.H, int componentSize = 8)
        {
            // The stored length covers the data plus the three bytes that follow fL and fH in the
            // store command, split into a low and a high byte: 300 characters give 303, so fL = 47
            // and fH = 1.
            var codeLength = data.Length + 3;
            var fL = (byte)(codeLength % 256);
            var fH = (byte)(codeLength / 256);

            //Select QR code model
            var ESC_GS_k_codeModel = new byte[] { 0x1D, 0x28, 0x6B, 0x03, 0x00, 0x31, 0x41, 0x00 };
            // QR_MODE._1 selects one model byte and every other mode selects the other.
            ESC_GS_k_codeModel[7] = (mode == QR_MODE._1) ? (byte)49 : (byte)50;
            Write(ESC_GS_k_codeModel);

            //Select cell Size ( 1 - 16)
            Write(new byte[] { 0x1D, 0x28, 0x6B, 0x03, 0x00, 0x31, 0x43, (byte)componentSize });

            //select EC level
            Write(new byte[] { 0x1D, 0x28, 0x6B, 0x03, 0x00, 0x31, 0x45, (byte)errorCorrectionLevel });

            //Store data in buffer
            Write(new byte[] { 0x1D, 0x28, 0x6B, fL, fH, 0x31, 0x50, 48 });
            // The data must come directly after the store header, and the final command prints
            // what was stored, so these steps have to stay in this order.
            WriteAscii(data);

            //Call the buffer
            Write(new byte[] { 0x1D, 0x28, 0x6B, 0x03, 0x00, 0x31, 0x51, 48 });
            return this;
        }

        public IPrintResultBuilder PrintText(string text)
        {
            // Encoding.ASCII replaces characters outside ASCII with '?', so such text is not
            // printed as given.
            WriteAscii(text);   
            return this;
        }

        public IPrintResultBuilder PrintTextLine(string text)
        {
            // The line ends with BreakLine(0), the same feed command BreakLine sends with no extra
            // lines.
            return
                PrintText(text)
                .BreakLine(0);
        }

        public IPrintResultBuilder BreakLine(int lines = 0)
        {
            // lines is cast to one byte, so it must lie in 0 to 255 to be sent as given.
            Write(Command.ESC_d((byte)lines));
            return this;
        }

        public IPrintResultBuilder LineFeed()
        {
            Write(Command.LF);
            return this;
        }

        public IPrintResultBuilder TransmitStatus(STATUS_TYPE statusType)
        {
            Write(Command.DLE_EOT((byte)statusType));
            return this;
        }

        public IPrintResultBuilder StartTable(TableNode table)
        {
            // StartTable writes no bytes; all table output happens row by row in EndTableRow.
            if (LineLengthInChars == null)
            {
                return this;
            }

            var columnSeparatorBytes = table.ColumnSeparator ? "|" : "";
            var separatorWidth = columnSeparatorBytes.Length * (table.HeadColumns.Count - 1);

            var maxTableWidth = LineLengthInChars - separatorWidth;

            return this;
        }

        public IPrintResultBuilder EndTable(TableNode table)
        {
            return this;
        }

        public IPrintResultBuilder StartTableRow(TableRowNode row)
        {
            return this;
        }

        public IPrintResultBuilder EndTableRow(TableRowNode row)
        {
            // Without a line length no column widths can be computed, so the row is skipped.
            if (LineLengthInChars == null)
            {
                return this;
            }

            // Pairs each column with its wrapped, padded lines; CreateCellData returns null for
            // columns outside the head columns. The query is deferred, so it runs again on each
            // enumeration below and rebuilds the same data each time.
            var cellData = row.Columns.Select(x => new { Column = x, Cell = CreateCellData(x.Content, x) });

            // The tallest cell decides how many printed lines the row needs; with no columns or
            // only null cells, Max yields null and the loop below does not run.
            var maxLineCount = cellData.Max(x => x.Cell?.TextLines?.Count);
            var columnSeparatorBytes = row.Table.ColumnSeparator ? "|" : "";

            // Prints the row one printed line at a time: line i of each cell, each followed by a
            // separator or a line break.
            for (var i = 0; i < maxLineCount; i++)
            {
                foreach (var x in cellData)
                {
                    // Columns without a head column have no cell data and are left out entirely,
                    // separator included.
                    if (x.Cell != null && x.Column.Index < x.Column.Table.HeadColumns.Count)
                    {
                        if (x.Column.Bold)
                        {
                            StartBold();
                        }

                        WriteAscii(x.Cell.TextLines.ElementAtOrDefault(i) ?? "".PadLeft(x.Cell.Width));
                        if (x.Column.Bold)
                        {
                            EndBold();
                        }

                        // Every column before the last in the row is followed by the separator;
                        // the last one ends the printed line.
                        if (x.Column.Index < x.Column.Row.Columns.Count - 1)
                        {
                            WriteAscii(columnSeparatorBytes);
                        }
                        else
                        {
                            BreakLine(0);
                        }
                    }
                }
            }
            // One more break after the row's last line closes the row.
            BreakLine(0);

            // Separators go only between rows, never after the last row of the table.
            if (row.Index < row.Table.Rows.Count - 1)
            {
                if (row.Table.RowSeparator)
                {
                    // The separator is a full line of spaces printed underlined, which shows as a
                    // rule across the whole line width.
                    StartUnderline();
                    WriteAscii("".PadLeft(LineLengthInChars.Value));
                    EndUnderline();
                }
                BreakLine(0);
            }
            
            return this;
        }

        public IPrintResultBuilder StartTableCol(string text, TableColNode column)
        {
            return this;
        }

        public IPrintResultBuilder EndTableCol(TableColNode column)
        {
            return this;
        }

        /// <summary>
        /// Builds the padded lines for one cell: wraps the text to the column width, then pads each
        /// line to exactly that width by the column's alignment. Returns null when no line length
        /// is set or the column has no head column.
        /// </summary>
        private TableHelper.CellData CreateCellData(string text, TableColNode column)
        {
            if (LineLengthInChars == null)
            {
                return null;
            }
            if (column.Index >= column.Table.HeadColumns.Count)
            {
                //ignore  column, if it does not belong to head columns
                return null;
            }

            var columnSeparatorBytes = column.Table.ColumnSeparator ? "|" : "";

            var cellData = new TableHelper.CellData { Width = TableHelper.GetColumnWidth(column, LineLengthInChars.Value, columnSeparatorBytes.Length) };
            // Each span's Count leaves out trailing whitespace, so the substring is the visible
            // part of the line.
            foreach (var line in TableHelper.GetTextLines(text, 0, text.Length, cellData.Width).ToList())
            {
                var value = text.Substring(line.StartIndex, line.Count);
                StringAlignment alignment = TableHelper.GetColumnAlignment(column);
                var padding = cellData.Width - value.Length;

                if (alignment == StringAlignment.Near)
                {
                    value = value.PadRight(cellData.Width);
                }
                else if (alignment == StringAlignment.Far)
                {
                    value = value.PadLeft(cellData.Width);
                }
                else if (alignment == StringAlignment.Center)
                {
                    // Center puts half the spare space on the left, rounding down, and the rest on
                    // the right: width 10 and "abc" give padding 7, so 3 spaces before and 4
                    // after.
                    var half = padding / 2;
                    value = value.PadLeft(value.Length + half);
                    value = value.PadRight(cellData.Width);
                }

                cellData.TextLines.Add(value);
            }
            return cellData;
        }

        public byte[] Build()
        {
            // With default settings a line feed is appended on each call, so building twice adds
            // two.
            if (_defaultSettings)
            {
                LineFeed();
            }
            _streamWriter.Flush(); //flushing stream writer to underlying memory steam
            _buffer.Position = 0;
            // ToArray returns the whole buffer regardless of Position, and the buffer is not
            // cleared, so a second Build returns everything written so far again.
            return _buffer.ToArray();
        }

        public IPrintResultBuilder PaperCut()
        {
            Write(Command.GS_v(1));
            return this;
        }

        /// <summary>
        /// Protected so subclasses can append raw command bytes of their own.
        /// </summary>
        protected void Write(byte[] bytes)
        {
            _buffer.Write(bytes, 0, bytes.Length);
        }

        private void WriteAscii(string text)
        {
            Write(Encoding.ASCII.GetBytes(text));
        }
    }
}
