namespace FenraNix.UI
{
    /// <summary>
    /// Unit of a date and time range.
    /// </summary>
    public enum DateTimePrecision
    {
        Year = 0,
        Month = 1,
        Week = 2,
        Day = 3,
        Hour = 4,
        Minute = 5,
        Second = 6,
        Millisecond = 7
    }
}
