/*
 * Bitmap scaling choices with the fixed values 48 to 51; PrintBitmap defaults to NORMAL.
 */
namespace TalteZa.Printing.EscPos
{
    public enum BITMAP_SCALE
    {
        NORMAL = 48,
        DOUBLE_WIDTH = 49,
        DOUBLE_HEIGHT = 50,
        FOUR_TIMES = 51
    }
}
