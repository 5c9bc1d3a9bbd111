/*
 * QR error correction levels L to H with the fixed values 48 to 51; PrintQRcode defaults to H.
 */
namespace TalteZa.Printing.EscPos
{
    public enum QR_EC_LEVEL
    {
        L = 48,
        M = 49,
        Q = 50,
        H = 51
    }
}
