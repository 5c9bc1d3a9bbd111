/*
 * Barcode label fonts with fixed values; PrintBarcode defaults to FONT_A.
 */
namespace TalteZa.Printing.EscPos
{
    public enum BARCODE_LABEL_FONT
    {
        FONT_A = 48,
        FONT_B = 49
    }
}
