namespace TalteZa.Printing.EscPos
{
    public enum BARCODE_LABEL_POSITION
    {
        NOT_PRINT = 48,
        ABOVE = 49,
        BOTTOM = 50,
        ABOVE_BOTTOM = 51
    }
}
