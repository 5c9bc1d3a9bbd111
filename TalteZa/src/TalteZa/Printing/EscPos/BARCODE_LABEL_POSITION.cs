namespace TalteZa.Printing.EscPos
{
    public enum BARCODE_LABEL_POSITION
    {
        NOT_PRINT = 48,
        ABOVE = 49,
        BOTTOM = 50,
        ABOVE_BOTTOM = 51,
        /// <summary>Positions of the Sunmi printers' label (EscPosSunmiBufferBuilder); ESC/POS has none.</summary>
        BOTTOM_LEFT = 52,
        BOTTOM_RIGHT = 53
    }
}
