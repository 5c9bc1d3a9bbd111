/*
 * Two QR modes with the values 0 and 1; PrintQRcode defaults to _1.
 */
namespace TalteZa.Printing.EscPos
{
    public enum QR_MODE
    {
        _1 = 0,
        _2 = 1
    }
}
