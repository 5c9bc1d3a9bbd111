/*
 * Alignment options with the fixed values 48 to 50, passed to StartAlign.
 */
namespace TalteZa.Printing.EscPos
{
    public enum ALIGNMENT {
        LEFT = 48,
        CENTER = 49,
        RIGHT = 50
    }
}
