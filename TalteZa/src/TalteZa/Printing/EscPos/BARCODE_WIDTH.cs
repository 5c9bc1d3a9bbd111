/*
 * Barcode widths with the fixed values 2 to 6; PrintBarcode defaults to DOT_375.
 */
namespace TalteZa.Printing.EscPos
{
    public enum BARCODE_WIDTH
    {
        DOT_250 = 2,
        DOT_375 = 3,
        DOT_560 = 4,
        DOT_625 = 5,
        DOT_750 = 6
    }
}
