/*
 * Near, center or far alignment, numbered 0 to 2, with Near as the default.
 */
namespace TalteZa.Printing.EscPos
{
    public enum StringAlignment
    {
        Near,
        Center,
        Far
    }
}
