/*
 * Prints barcodes on ESC/POS printers of the EscPosSunmi protocol. The builder is exported through
 * MEF as an IPrintResultBuilder and inherits every command except PrintBarcode. PrintBarcode
 * writes the label font, label position, width and height settings, then the barcode command with
 * its data. For CODE_128 the UTF-8 bytes first pass through CheckCode128Auto, which inserts
 * "{B"/"{C" code-set switches and packs each pair of digits into one byte, so the length sent is
 * that of the rewritten data.
 */
using System.IO;
using System.Text;
using FenraNix.UI;
using Allaren.Modules.Printing.Data.Entities;

namespace Allaren.Modules.Printing.Logic.EscPos
{
    using BarcodeTypes = BARCODE_SYSTEM;
    using Command = TalteZa.Printing.EscPos.Command;


    using System.Linq;
    using System.Text;
    using Allaren.Modules.Printing.Logic.XML;
    using System.ComponentModel.Composition;

    [Export(typeof(IPrintResultBuilder))]
    public class EscPosSunmiBufferBuilder : EscPosBufferBuilder, IPrintResultBuilder
    {
        /// <summary>
        /// Ties this builder to the EscPosSunmi protocol value. The base class supplies everything
        /// except the barcode override below.
        /// </summary>
        public override PrinterCommunicationProtocol? PrinterProtocol => PrinterCommunicationProtocol.EscPosSunmi;

        public override IPrintResultBuilder PrintBarcode(string data, BarcodeTypes barcodeSystem, BARCODE_WIDTH width = BARCODE_WIDTH.DOT_250,
            int height = 162, BARCODE_LABEL_FONT labelFont = BARCODE_LABEL_FONT.FONT_A, BARCODE_LABEL_POSITION labelPosition = BARCODE_LABEL_POSITION.BOTTOM, int leftSpacing = 0)
        {

            // Maps the label position to the integer sent with GS H: BOTTOM_LEFT gives 1, BOTTOM
            // 2, BOTTOM_RIGHT 3 and NOT_PRINT 0. Any other enum value falls back to 2.
            var labelPositionInt = 0;
            // We set the human readable text position
            if (labelPosition == BARCODE_LABEL_POSITION.BOTTOM_LEFT)
            {
                labelPositionInt = 1;
            }
            else if (labelPosition == BARCODE_LABEL_POSITION.BOTTOM)
            {
                labelPositionInt = 2;
            }
            else if (labelPosition == BARCODE_LABEL_POSITION.BOTTOM_RIGHT)
            {
                labelPositionInt = 3;
            }
            else if (labelPosition == BARCODE_LABEL_POSITION.NOT_PRINT)
            {
                labelPositionInt = 0;
            }
            else
            {
                labelPositionInt = 2; // center
            }

            // The four settings go out before the barcode command, in this order. Each value is
            // cast to byte, so only its low 8 bits reach the printer; the default height 162
            // passes intact.
            Write(Command.GS_f.Invoke((byte)labelFont));
            Write(Command.GS_H.Invoke((byte)labelPositionInt));
            Write(Command.GS_w.Invoke((byte)width));
            Write(Command.GS_h.Invoke((byte)height));
            Write(new[] { Command.NL });

            // UTF-8 turns a non-ASCII character into several bytes, and every byte counts toward
            // the length sent below.
            var encodedData = Encoding.UTF8.GetBytes(data);

            if (barcodeSystem == BARCODE_SYSTEM.CODE_128)
            {
                encodedData = CheckCode128Auto(encodedData);
            }

            // The length byte describes encodedData as it is after the Code 128 rewrite, which is
            // the buffer written on the next line.
            Write(Command.GS_K.Invoke((byte)barcodeSystem, (byte)encodedData.Length));
            Write(encodedData);
            return this;
        }

        /// <summary>
        /// Rewrites Code 128 data into code-set segments. Pairs of digits go out as single bytes in
        /// set C, and other bytes are copied in set B. Example "12345A": prefix "{C", then 12 and
        /// 34 as bytes; '5' is followed by a non-digit, so "{B" is written, then '5' and 'A'.
        /// </summary>
        private byte[] CheckCode128Auto(byte[] data)
        {
            MemoryStream temp = new MemoryStream();
            void TempWrite(byte[] bytes) => temp.Write(bytes);
            int i = 0;
            // True while set C is active. The "{C" prefix written next makes that the starting
            // state.
            bool isByteMode = true;
            TempWrite(new byte[] { (byte)0x7B });
            TempWrite(new byte[] { (byte)0x43 });

            // True only for '{' followed by A, B or C. A '{' in the last position is treated as an
            // ordinary byte.
            bool ConditionAutoEncoding(int i)
            {
                if (data[i] == '{' && i + 1 != data.Length)
                    switch (data[i + 1])
                    {
                        case (byte)'B':
                        case (byte)'A':
                        case (byte)'C':
                            return true;
                        default:
                            return false;
                    }
                else
                    return false;
            }

            while (i < data.Length)
            {
                if (ConditionAutoEncoding(i))
                {
                    switch (data[i + 1])
                    {
                        case (byte)'B':
                        case (byte)'A':
                            // A and B share one mode flag. A marker is copied only when it
                            // actually leaves set C. A marker repeating the current mode is
                            // dropped by skipping both bytes.
                            if (isByteMode)
                            {
                                isByteMode = false;
                                TempWrite(new byte[] { data[i++] });
                                TempWrite(new byte[] { data[i++] });
                            }
                            else
                            {
                                i++;
                                i++;
                            }

                            break;
                        case (byte)'C':
                            if (!isByteMode)
                            {
                                isByteMode = true;
                                TempWrite(new byte[] { data[i++] });
                                TempWrite(new byte[] { data[i++] });
                            }
                            else
                            {
                                i++;
                                i++;
                            }



                            break;
                    }
                }
                else
                {
                    // A last byte has no partner to pair with, so it is always emitted in set B.
                    if (i + 1 == data.Length)
                    {
                        if (isByteMode)
                        {
                            TempWrite(new byte[] { 0x7B });
                            TempWrite(new byte[] { 0x42 });
                            isByteMode = false;
                        }
                        TempWrite(new byte[] { data[i++] });
                    }
                    else if (!(48 <= data[i] && data[i] <= 57))
                    {
                        if (isByteMode)
                        {
                            TempWrite(new byte[] { 0x7B });
                            TempWrite(new byte[] { 0x42 });
                            isByteMode = false;
                        }
                        TempWrite(new byte[] { data[i++] });
                    }
                    else if (!(48 <= data[i + 1] && data[i + 1] <= 57))
                    {
                        if (isByteMode)
                        {
                            TempWrite(new byte[] { 0x7B });
                            TempWrite(new byte[] { 0x42 });
                            isByteMode = false;
                        }
                        TempWrite(new byte[] { data[i++] });
                        TempWrite(new byte[] { data[i++] });
                    }
                    else
                    {
                        if (!isByteMode)
                        {
                            TempWrite(new byte[] { 0x7B });
                            TempWrite(new byte[] { 0x43 });
                            isByteMode = true;
                        }
                        int tenth = data[i] - 48;
                        int unit = data[i + 1] - 48;
                        int pages = tenth * 10 + unit;
                        if (pages < 0 || 99 < pages)
                            return null;
                        TempWrite(new byte[] { (byte)pages });
                        i++;
                        i++;
                    }
                }
            }
            temp.Position = 0;
            return temp.ToArray();
        }
    }
}
