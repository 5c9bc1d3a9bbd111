/*
 * Column sizing choice: Fill is 0 and the default value, and Absolute is 1.
 */
namespace TalteZa.Printing.EscPos
{
    public enum ColumnSizeMode
    {
        Fill,
        Absolute
    }
}
