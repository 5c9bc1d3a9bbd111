using System.Linq;
using Allaren.Modules.Printing.Logic.EscPos;
using TalteZa.Printing.EscPos;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    // The Sunmi printers' ESC/POS builder (Allaren Printing): a CODE 128 barcode goes out in code set C for pairs of digits
    // and switches to code set B for the rest, after the label font, position, width and height commands.
    public class CrmPrintingTests
    {
        private static byte[] Barcode(string data, BARCODE_SYSTEM system)
        {
            var builder = new EscPosSunmiBufferBuilder();
            builder.PrintBarcode(data, system, BARCODE_WIDTH.DOT_250, 100, BARCODE_LABEL_FONT.FONT_A, BARCODE_LABEL_POSITION.BOTTOM);
            return builder.Build();
        }

        private static int IndexOf(byte[] buffer, params byte[] part) =>
            Enumerable.Range(0, buffer.Length - part.Length + 1).FirstOrDefault(i => buffer.Skip(i).Take(part.Length).SequenceEqual(part), -1);

        [Fact]
        public void Code128_pairs_of_digits_go_in_set_C_and_the_rest_in_set_B()
        {
            var bytes = Barcode("1234AB", BARCODE_SYSTEM.CODE_128);

            var barcode = IndexOf(bytes, 0x1D, 0x6B, 73, 8, 0x7B, 0x43, 12, 34, 0x7B, 0x42, (byte)'A', (byte)'B');
            var label = IndexOf(bytes, 0x1D, 0x48, 2); // the text under the bars
            Assert.True(label >= 0 && barcode > label, $"{label} {barcode}");
        }

        [Fact]
        public void Other_barcodes_go_out_as_their_text()
        {
            var bytes = Barcode("590123", BARCODE_SYSTEM.CODE_93);

            Assert.True(IndexOf(bytes, new byte[] { 0x1D, 0x6B, 72, 6 }.Concat(System.Text.Encoding.ASCII.GetBytes("590123")).ToArray()) >= 0);
        }
    }
}
