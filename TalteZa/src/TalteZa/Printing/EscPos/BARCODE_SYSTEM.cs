/*
 * Nine barcode systems with the consecutive fixed values 65 to 73, chosen for each PrintBarcode
 * call.
 */
namespace TalteZa.Printing.EscPos
{
    public enum BARCODE_SYSTEM
    {
        UPC_A = 65,
        UPC_E = 66,
        EAN_13 = 67,
        EAN_8 = 68,
        CODE_39 = 69,
        ITF = 70,
        CODABAR = 71,
        CODE_93 = 72,
        CODE_128 = 73
    }
}
