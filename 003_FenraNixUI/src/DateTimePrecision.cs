namespace FenraNix.UI
{
    /// <summary>
    /// Unit of a date and time range.
    /// </summary>
    public enum DateTimePrecision
    {
        Day,
        Week,
        Month,
        Year
    }
}
