/*
 * Underline modes with the values 49 and 50; StartUnderline defaults to TWO_POINTS_OF_COARSE.
 */
namespace TalteZa.Printing.EscPos
{
    public enum UNDERLINE_MODE
    {
        ONE_POINT_OF_COARSE = 49,
        TWO_POINTS_OF_COARSE = 50
    }
}
